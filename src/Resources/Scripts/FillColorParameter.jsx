var move = [%parameter%], items = app.activeDocument.selection;
function shift(value, by) { return Math.min(255, Math.max(0, value + by)); }
for (var i = 0; i < items.length; i++) { var c = items[i].fillColor; c.red = shift(c.red, move[0]); c.green = shift(c.green, move[1]); items[i].fillColor = c; }
