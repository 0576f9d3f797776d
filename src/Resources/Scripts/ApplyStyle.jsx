var style = app.activeDocument.graphicStyles.getByName("%parameter%".split("|")[1].replace("Apply Style ", "")), items = app.activeDocument.selection;
for (var i = 0; i < items.length; i++) style.applyTo(items[i]);
