app.executeMenuCommand("export");
