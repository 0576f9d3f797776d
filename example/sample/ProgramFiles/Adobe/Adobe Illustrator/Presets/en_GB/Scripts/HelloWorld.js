alert("Hello World");
