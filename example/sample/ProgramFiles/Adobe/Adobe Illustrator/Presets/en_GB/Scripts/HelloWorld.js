app.activeDocument.selection[0].fillColor = { red: 255, green: 255, blue: 0 };
