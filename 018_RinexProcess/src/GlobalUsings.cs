// Rinex303Builder.cs names types as BaseCls.X with only "using GNSSBase;" in scope.
global using BaseCls = GNSSBase.BaseCls;
