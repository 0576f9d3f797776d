var styles = app.activeDocument.graphicStyles, records = [];
for (var i = 0; i < styles.length; i++) records.push(styles[i].group + "|Apply Style " + styles[i].name);
records.join("\n");
