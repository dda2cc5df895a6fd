int ConnectChannel(char* name, int clientID) { return 0; }
