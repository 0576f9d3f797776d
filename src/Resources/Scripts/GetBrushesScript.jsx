var brushes = app.activeDocument.brushes, records = [];
for (var i = 0; i < brushes.length; i++) records.push("Apply Brush " + brushes[i].name);
records.join("\n");
