// ServiceStack.Text also has a class Config: the pages' Config is the application settings of GARVIVEX.Base
global using Config = GARVIVEX.Base.Config;
