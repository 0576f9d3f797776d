app.activeDocument.layers;
