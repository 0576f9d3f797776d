app.activeDocument.activeView.zoom *= Math.pow(1.25, %parameter%);
