var brush = app.activeDocument.brushes.getByName("%parameter%".replace("Apply Brush ", "")), items = app.activeDocument.selection;
for (var i = 0; i < items.length; i++) brush.applyTo(items[i]);
