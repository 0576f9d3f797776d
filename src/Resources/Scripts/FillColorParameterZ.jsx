var move = [%parameter%], items = app.activeDocument.selection;
function shift(value, by) { return Math.min(255, Math.max(0, value + by)); }
for (var i = 0; i < items.length; i++) { var c = items[i].fillColor; c.blue = shift(c.blue, 10 * move[0]); items[i].fillColor = c; }
