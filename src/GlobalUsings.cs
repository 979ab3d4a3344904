// Bare `Component` means the pure-fluid component throughout the library, not System.ComponentModel.Component.
global using Component = ThermoFAST.PureFluid.Component;
