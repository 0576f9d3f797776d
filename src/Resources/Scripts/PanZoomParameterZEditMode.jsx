app.activeDocument.activeView.zoom *= Math.pow(1.05, %parameter%);
