// Stand-in for the institute's REST backend: starts the server (default http://127.0.0.1:5080).
Server.ServerHost.Create(args).Run();
