var view = app.activeDocument.activeView, move = [%parameter%];
view.centerPoint = [view.centerPoint[0] - move[0], view.centerPoint[1] - move[1]];
