$.evalFile(new File("%parameter%"));
