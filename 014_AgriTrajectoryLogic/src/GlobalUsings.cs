// ServiceStack.Text 10 has a class Config too: Config in this library is the system configuration.
global using Config = GARVIVEX.Base.Config;
