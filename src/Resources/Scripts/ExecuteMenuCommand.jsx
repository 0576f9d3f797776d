app.executeMenuCommand("%parameter%");
