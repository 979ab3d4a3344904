/*
 * catalogue.c - plain C stand-in for the unavailable native engine (not
 * the real thing). Built-in component catalogue (real textbook constants),
 * built-in component sets, electrolytes, literature sources, attribute
 * names, status texts and the licence answer.
 */
#include "engine.h"
#include <ctype.h>

/* id, name, formula, CAS, synonyms, IUPAC, SMILES,
   M g/mol, Tc K, Pc MPa, omega, Tb K, Tm K, Ttp K, ptp MPa, dHfus J/mol,
   ideal-gas Cp = a + bT + cT^2 + dT^3 (J/(mol K)), solid former, hydrate former */
#define B(id,nm,fo,cas,syn,iu,sm,mw,tc,pc,om,tb,tm,ttp,ptp,hf,a,b,c,d,sf,hy) \
    {id,nm,fo,cas,syn,iu,sm,mw,tc,pc,om,tb,tm,ttp,ptp,hf,0.0,0.0,{a,b,c,d},sf,hy}
#define NA NAN

static const tf_builtin tf_builtins[] = {
B( 1,"Methane","CH4","74-82-8","CH4|Methyl hydride|R-50|C1","methane","C",
   16.0428,190.564,4.5992,0.01142,111.667,90.694,90.694,0.011696,939.0, 19.25,5.213e-2,1.197e-5,-1.132e-8,0,1),
B( 2,"Nitrogen","N2","7727-37-9","N2|Dinitrogen|R-728","molecular nitrogen","N#N",
   28.0134,126.192,3.3958,0.0372,77.355,63.151,63.151,0.012523,720.0, 31.15,-1.357e-2,2.680e-5,-1.168e-8,0,1),
B( 3,"Carbon Dioxide","CO2","124-38-9","CO2|Carbonic anhydride|R-744","carbon dioxide","O=C=O",
   44.0095,304.1282,7.3773,0.22394,194.686,216.592,216.592,0.51795,9020.0, 19.80,7.344e-2,-5.602e-5,1.715e-8,1,1),
B( 4,"Ethane","C2H6","74-84-0","C2H6|R-170|C2","ethane","CC",
   30.069,305.322,4.8722,0.0995,184.569,90.368,90.368,1.142e-6,2859.0, 5.409,1.781e-1,-6.938e-5,8.713e-9,0,1),
B( 5,"Propane","C3H8","74-98-6","C3H8|R-290|C3|n-Propane","propane","CCC",
   44.0956,369.89,4.2512,0.1521,231.036,85.525,85.525,1.72e-10,3524.0, -4.224,3.063e-1,-1.586e-4,3.215e-8,0,1),
B( 6,"Isobutane","C4H10","75-28-5","i-Butane|iC4|R-600a|2-Methylpropane","2-methylpropane","CC(C)C",
   58.1222,407.81,3.629,0.184,261.401,113.73,113.73,2.29e-8,4540.0, -1.390,3.847e-1,-1.846e-4,2.895e-8,0,1),
B( 7,"n-Butane","C4H10","106-97-8","Butane|nC4|R-600|Normal butane","butane","CCCC",
   58.1222,425.125,3.796,0.201,272.66,134.895,134.895,6.736e-7,4661.0, 9.487,3.313e-1,-1.108e-4,-2.822e-9,0,1),
B( 8,"Isopentane","C5H12","78-78-4","i-Pentane|iC5|2-Methylbutane|R-601a","2-methylbutane","CCC(C)C",
   72.1488,460.35,3.378,0.2274,300.98,112.65,112.65,8.3e-11,5150.0, -9.525,5.066e-1,-2.729e-4,5.723e-8,0,0),
B( 9,"n-Pentane","C5H12","109-66-0","Pentane|nC5|R-601","pentane","CCCCC",
   72.1488,469.7,3.3675,0.251,309.21,143.47,143.47,7.6e-8,8400.0, -3.626,4.873e-1,-2.580e-4,5.305e-8,0,0),
B(10,"n-Hexane","C6H14","110-54-3","Hexane|nC6","hexane","CCCCCC",
   86.1754,507.82,3.034,0.299,341.86,177.83,177.83,1.277e-6,13080.0, -4.413,5.820e-1,-3.119e-4,6.494e-8,1,0),
B(11,"n-Heptane","C7H16","142-82-5","Heptane|nC7","heptane","CCCCCCC",
   100.2019,540.13,2.736,0.349,371.53,182.55,182.55,1.76e-7,14030.0, -5.146,6.762e-1,-3.651e-4,7.658e-8,1,0),
B(12,"n-Octane","C8H18","111-65-9","Octane|nC8","octane","CCCCCCCC",
   114.2285,569.32,2.497,0.393,398.77,216.37,216.37,1.989e-6,20740.0, -6.096,7.712e-1,-4.195e-4,8.855e-8,1,0),
B(13,"n-Nonane","C9H20","111-84-2","Nonane|nC9","nonane","CCCCCCCCC",
   128.2551,594.55,2.281,0.4433,423.91,219.7,219.7,4.44e-7,15470.0, -8.374,8.729e-1,-4.823e-4,1.031e-7,1,0),
B(14,"n-Decane","C10H22","124-18-5","Decane|nC10","decane","CCCCCCCCCC",
   142.2817,617.7,2.103,0.4884,447.27,243.5,243.5,1.4e-6,28720.0, -7.913,9.609e-1,-5.288e-4,1.131e-7,1,0),
B(15,"Normal Hydrogen","H2","1333-74-0","Hydrogen|H2|n-H2|R-702","dihydrogen","[HH]",
   2.01588,33.145,1.2964,-0.219,20.369,13.957,13.957,0.007358,117.0, 27.14,9.274e-3,-1.381e-5,7.645e-9,0,0),
B(16,"Oxygen","O2","7782-44-7","O2|Dioxygen|R-732","dioxygen","O=O",
   31.9988,154.581,5.043,0.0222,90.188,54.361,54.361,1.46e-4,444.0, 28.11,-3.680e-6,1.746e-5,-1.065e-8,0,1),
B(17,"Carbon Monoxide","CO","630-08-0","CO|Carbonic oxide","carbon monoxide","[C-]#[O+]",
   28.0101,132.86,3.494,0.05,81.64,68.16,68.16,0.01537,836.0, 30.87,-1.285e-2,2.789e-5,-1.272e-8,0,0),
B(18,"Water","H2O","7732-18-5","H2O|Dihydrogen monoxide|R-718","oxidane","O",
   18.01528,647.096,22.064,0.3443,373.124,273.15,273.16,6.11657e-4,6010.0, 32.24,1.924e-3,1.055e-5,-3.596e-9,1,0),
B(19,"Hydrogen Sulfide","H2S","7783-06-4","H2S|Sulfane|Sulfuretted hydrogen","sulfane","S",
   34.081,373.1,9.0,0.1005,212.85,187.7,187.7,0.02327,2377.0, 31.94,1.436e-3,2.432e-5,-1.176e-8,0,1),
B(20,"Helium","He","7440-59-7","He|Helium-4|R-704","helium","[He]",
   4.002602,5.1953,0.22832,-0.3836,4.222,NA,NA,NA,NA, 20.786,0,0,0,0,0),
B(21,"Argon","Ar","7440-37-1","Ar|R-740","argon","[Ar]",
   39.948,150.687,4.863,-0.00219,87.302,83.806,83.806,0.068891,1180.0, 20.786,0,0,0,0,1),
B(22,"Neon","Ne","7440-01-9","Ne|R-720","neon","[Ne]",
   20.1797,44.4918,2.6786,-0.0387,27.104,24.556,24.556,0.04346,335.0, 20.786,0,0,0,0,0),
B(23,"Krypton","Kr","7439-90-9","Kr|R-784","krypton","[Kr]",
   83.798,209.48,5.525,-0.00089,119.73,115.775,115.775,0.07335,1640.0, 20.786,0,0,0,0,1),
B(24,"Xenon","Xe","7440-63-3","Xe","xenon","[Xe]",
   131.293,289.733,5.842,0.00363,165.05,161.405,161.405,0.08177,2270.0, 20.786,0,0,0,0,1),
B(25,"Methanol","CH4O","67-56-1","MeOH|Methyl alcohol|Wood alcohol","methanol","CO",
   32.04186,512.5,8.1035,0.5625,337.632,175.61,175.61,1.86e-7,3215.0, 21.15,7.092e-2,2.587e-5,-2.852e-8,0,0),
B(26,"Ethanol","C2H6O","64-17-5","EtOH|Ethyl alcohol","ethanol","CCO",
   46.06844,514.71,6.268,0.644,351.57,159.0,159.0,4.8e-10,4931.0, 9.014,2.141e-1,-8.390e-5,1.373e-9,0,0),
B(27,"Monoethylene Glycol","C2H6O2","107-21-1","MEG|Ethylene glycol|Ethane-1,2-diol|Glycol","ethane-1,2-diol","OCCO",
   62.06784,720.0,8.2,0.5068,470.45,260.15,260.15,NA,9960.0, 35.70,2.483e-1,-1.497e-4,3.010e-8,0,0),
B(28,"Diethylene Glycol","C4H10O3","111-46-6","DEG|Diglycol|2,2'-Oxydiethanol","2-(2-hydroxyethoxy)ethan-1-ol","OCCOCCO",
   106.1204,744.6,4.6,0.6219,518.15,262.7,262.7,NA,NA, 25.0,4.2e-1,-2.5e-4,5.7e-8,0,0),
B(29,"Triethylene Glycol","C6H14O4","112-27-6","TEG|Triglycol","2-[2-(2-hydroxyethoxy)ethoxy]ethan-1-ol","OCCOCCOCCO",
   150.1730,769.5,3.32,0.7587,561.45,266.15,266.15,NA,NA, 20.0,6.2e-1,-3.7e-4,8.5e-8,0,0),
B(30,"Benzene","C6H6","71-43-2","Benzol|C6H6","benzene","c1ccccc1",
   78.1118,562.02,4.894,0.2103,353.22,278.674,278.674,0.004785,9870.0, -33.92,4.739e-1,-3.017e-4,7.130e-8,1,0),
B(31,"Toluene","C7H8","108-88-3","Methylbenzene|Toluol","methylbenzene","Cc1ccccc1",
   92.1384,591.75,4.126,0.2657,383.75,178.0,178.0,3.9e-8,6636.0, -24.35,5.125e-1,-2.765e-4,4.911e-8,1,0),
B(32,"Cyclohexane","C6H12","110-82-7","Hexahydrobenzene|Hexamethylene","cyclohexane","C1CCCCC1",
   84.1595,553.6,4.0805,0.2096,353.87,279.47,279.47,0.005348,2630.0, -54.54,6.113e-1,-2.523e-4,1.321e-8,1,0),
B(33,"Ethylene","C2H4","74-85-1","Ethene|R-1150","ethene","C=C",
   28.0532,282.35,5.0418,0.0866,169.379,103.989,103.989,1.225e-4,3351.0, 3.806,1.566e-1,-8.348e-5,1.755e-8,0,1),
B(34,"Propylene","C3H6","115-07-1","Propene|R-1270","prop-1-ene","CC=C",
   42.0797,364.211,4.5551,0.146,225.53,87.953,87.953,7.5e-10,3003.0, 3.710,2.345e-1,-1.160e-4,2.205e-8,0,1),
B(35,"Ammonia","H3N","7664-41-7","NH3|Azane|R-717","azane","N",
   17.03052,405.4,11.333,0.256,239.82,195.49,195.49,0.006091,5656.0, 27.31,2.383e-2,1.707e-5,-1.185e-8,0,0),
B(36,"Sulfur Dioxide","O2S","7446-09-5","SO2|Sulphur dioxide|R-764","sulfur dioxide","O=S=O",
   64.0638,430.64,7.886,0.2557,263.13,197.7,197.7,0.001667,7401.0, 23.85,6.699e-2,-4.961e-5,1.328e-8,0,0),
B(37,"Carbonyl Sulfide","COS","463-58-1","COS|Carbon oxysulfide","carbon oxide sulfide","O=C=S",
   60.075,378.77,6.37,0.0978,222.99,134.3,134.3,NA,4727.0, 23.57,7.984e-2,-7.017e-5,2.453e-8,0,0),
B(38,"Carbon Disulfide","CS2","75-15-0","CS2|Carbon bisulfide","methanedithione","S=C=S",
   76.141,552.0,7.9,0.1107,319.37,161.11,161.11,NA,4390.0, 27.44,8.127e-2,-7.666e-5,2.673e-8,0,0),
B(39,"Methyl Mercaptan","CH4S","74-93-1","Methanethiol|MeSH","methanethiol","CS",
   48.109,469.95,7.23,0.1582,279.11,150.18,150.18,NA,5912.0, 13.26,1.457e-1,-8.545e-5,2.075e-8,0,0),
B(40,"Ethyl Mercaptan","C2H6S","75-08-1","Ethanethiol|EtSH","ethanethiol","CCS",
   62.1356,499.15,5.49,0.1878,308.15,125.26,125.26,NA,4975.0, 14.91,2.351e-1,-1.358e-4,3.162e-8,0,0),
B(41,"R134a","C2H2F4","811-97-2","1,1,1,2-Tetrafluoroethane|HFC-134a|R-134a","1,1,1,2-tetrafluoroethane","FCC(F)(F)F",
   102.032,374.21,4.0593,0.32684,247.076,169.85,169.85,3.896e-4,NA, 12.89,3.064e-1,-2.31e-4,6.27e-8,0,0),
B(42,"R32","CH2F2","75-10-5","Difluoromethane|HFC-32|R-32","difluoromethane","FCF",
   52.024,351.255,5.782,0.2769,221.499,136.34,136.34,4.8e-5,NA, 20.34,7.55e-2,1.00e-5,-2.4e-8,0,0),
B(43,"n-Hexadecane","C16H34","544-76-3","Hexadecane|Cetane|nC16","hexadecane","CCCCCCCCCCCCCCCC",
   226.4412,722.0,1.48,0.7174,559.98,291.31,291.31,9.3e-10,53360.0, -13.0,1.529,-8.537e-4,1.850e-7,1,0),
B(44,"Equilibrium Hydrogen","H2","1333-74-0","e-H2|Equilibrium-H2","dihydrogen","[HH]",
   2.01588,32.938,1.2858,-0.219,20.271,13.8033,13.8033,0.0070423,117.0, 27.14,9.274e-3,-1.381e-5,7.645e-9,0,0),
B(45,"Orthohydrogen","H2","1333-74-0","o-H2|Ortho-hydrogen","dihydrogen","[HH]",
   2.01588,33.22,1.31065,-0.218,20.38,14.008,14.008,0.007461,117.0, 27.14,9.274e-3,-1.381e-5,7.645e-9,0,0),
B(46,"Parahydrogen","H2","1333-74-0","p-H2|Para-hydrogen","dihydrogen","[HH]",
   2.01588,32.938,1.2858,-0.219,20.271,13.8033,13.8033,0.0070423,117.0, 27.14,9.274e-3,-1.381e-5,7.645e-9,0,0),
B(47,"Neopentane","C5H12","463-82-1","2,2-Dimethylpropane|neoC5|Tetramethylmethane","2,2-dimethylpropane","CC(C)(C)C",
   72.1488,433.74,3.196,0.1961,282.65,256.6,256.6,0.0357,3100.0, -16.59,5.552e-1,-3.306e-4,7.633e-8,1,0),
B(48,"n-Dodecane","C12H26","112-40-3","Dodecane|nC12","dodecane","CCCCCCCCCCCC",
   170.3348,658.1,1.817,0.5764,489.3,263.6,263.6,6.1e-7,36840.0, -9.328,1.149,-6.347e-4,1.359e-7,1,0),
B(49,"n-Eicosane","C20H42","112-95-8","Eicosane|Icosane|nC20","icosane","CCCCCCCCCCCCCCCCCCCC",
   282.5475,768.0,1.17,0.9069,616.93,309.58,309.58,NA,69870.0, -22.4,1.93,-1.14e-3,2.6e-7,1,0),
B(50,"R125","C2HF5","354-33-6","Pentafluoroethane|HFC-125|R-125","pentafluoroethane","FC(F)C(F)(F)F",
   120.021,339.173,3.6177,0.3052,225.06,172.52,172.52,0.002914,NA, 19.0,3.0e-1,-2.4e-4,7.0e-8,0,0),
B(51,"Dimethyl Sulfide","C2H6S","75-18-3","DMS|Methyl sulfide|Thiobismethane","(methylsulfanyl)methane","CSC",
   62.1356,503.04,5.533,0.1943,310.48,174.88,174.88,NA,7985.0, 10.0,2.6e-1,-1.25e-4,2.3e-8,0,0),
};
#define TF_NBUILTIN ((int)(sizeof(tf_builtins) / sizeof(tf_builtins[0])))

/* Electrolytes of src/Electrolyte/Electrolyte.cs (generated copy). */
static const tf_electrolyte tf_electrolytes[] = {
    {1, "Sodium Chloride", "7647-14-5", "NaCl", 58.443, "Na+1", 1, 1, "Cl-1", 39, 1},
    {2, "Potassium Chloride", "7447-40-7", "KCl", 74.551, "K+1", 2, 1, "Cl-1", 39, 1},
    {3, "Calcium Chloride", "10043-52-4", "CaCl2", 110.986, "Ca+2", 3, 1, "Cl-1", 39, 2},
    {4, "Magnesium Chloride", "7786-30-3", "MgCl2", 95.211, "Mg+2", 4, 1, "Cl-1", 39, 2},
    {5, "Magnesium Sulfate", "7487-88-9", "MgSO4", 120.363, "Mg+2", 4, 1, "SO4-2", 40, 1},
    {6, "Sodium Hydroxide", "1310-73-2", "NaOH", 39.997, "Na+1", 1, 1, "OH-1", 43, 1},
    {7, "Hydrochloric Acid", "7647-01-0", "HCl", 36.4609, "H+1", 6, 1, "Cl-1", 39, 1},
    {8, "Sodium Carbonate", "497-19-8", "Na2CO3", 105.989, "Na+1", 1, 2, "CO3-2", 42, 1},
    {9, "Sodium Bicarbonate", "144-55-8", "NaHCO3", 84.007, "Na+1", 1, 1, "H+1_CO3-2", 41, 1},
    {10, "Sodium Sulfate", "7757-82-6", "Na2SO4", 142.038, "Na+1", 1, 2, "SO4-2", 40, 1},
    {11, "Potassium Hydroxide", "1310-58-3", "KOH", 56.105, "K+1", 2, 1, "OH-1", 43, 1},
    {12, "Nitric Acid", "7697-37-2", "HNO3", 63.0129, "H+1", 6, 1, "NO3-1", 44, 1},
    {13, "Ammonium Chloride", "12125-02-9", "NH4Cl", 53.492, "H+1_NH3", 5, 1, "Cl-1", 39, 1},
    {14, "Ammonium Nitrate", "6484-52-2", "NH4NO3", 80.044, "H+1_NH3", 5, 1, "NO3-1", 44, 1},
    {15, "Ammonium Sulfate", "7783-20-2", "(NH4)2SO4", 132.136, "H+1_NH3", 5, 2, "SO4-2", 40, 1},
    {16, "Potassium Nitrate", "7757-79-1", "KNO3", 101.103, "K+1", 2, 1, "NO3-1", 44, 1},
    {17, "Sodium Nitrate", "7631-99-4", "NaNO3", 84.995, "Na+1", 1, 1, "NO3-1", 44, 1},
    {18, "Potassium Sulfate", "7778-80-5", "K2SO4", 174.254, "K+1", 2, 2, "SO4-2", 40, 1},
    {19, "Calcium Nitrate", "10124-37-5", "Ca(NO3)2", 164.09, "Ca+2", 3, 1, "NO3-1", 44, 2},
    {20, "Potassium Carbonate", "584-08-7", "K2CO3", 138.205, "K+1", 2, 2, "CO3-2", 42, 1},
    {21, "Sodium Dihydrogen Phosphate", "7558-80-7", "NaH2PO4", 119.977, "Na+1", 1, 1, "H+1(2)_PO4-3", 45, 1},
    {22, "Sodium Hydrogen Phosphate", "7558-79-4", "Na2HPO4", 141.959, "Na+1", 1, 2, "H+1_PO4-3", 46, 1},
    {23, "Potassium Dihydrogen Phosphate", "7778-77-0", "KH2PO4", 136.085, "K+1", 2, 1, "H+1(2)_PO4-3", 45, 1},
    {24, "Potassium Hydrogen Phosphate", "7758-11-4", "K2HPO4", 174.175, "K+1", 2, 2, "H+1_PO4-3", 46, 1},
    {25, "Sodium Acetate", "127-09-3", "NaCH3COO", 82.035, "Na+1", 1, 1, "Acetic-1", 48, 1},
    {26, "Iron(III) Chloride", "7705-08-0", "FeCl3", 162.206, "Fe+3", 9, 1, "Cl-1", 39, 3},
    {27, "Iron(II) Chloride", "7758-94-3", "FeCl2", 126.753, "Fe+2", 8, 1, "Cl-1", 39, 2},
    {28, "Copper(II) Sulfate", "7758-98-7", "CuSO4", 319.208, "Cu+2", 11, 2, "SO4-2", 40, 2},
    {29, "Zinc Sulfate", "7733-02-0", "ZnSO4", 161.438, "Zn+2", 12, 1, "SO4-2", 40, 1},
    {30, "Zinc Chloride", "7646-85-7", "ZnCl2", 136.286, "Zn+2", 12, 1, "Cl-1", 39, 2},
    {31, "Lithium Chloride", "7447-41-8", "LiCl", 42.394, "Li+1", 7, 1, "Cl-1", 39, 1},
    {32, "Lithium Bromide", "7550-35-8", "LiBr", 86.845, "Li+1", 7, 1, "Br-1", 49, 1},
    {33, "Lithium Hydroxide", "1310-65-2", "LiOH", 23.948, "Li+1", 7, 1, "OH-1", 43, 1},
    {34, "Sodium Nitrite", "7632-00-0", "NaNO2", 68.995, "Na+1", 1, 1, "NO2-1", 50, 1},
    {35, "Sodium Thiosulfate", "7772-98-7", "Na2S2O3", 158.098, "Na+1", 1, 2, "S2O3-2", 52, 1},
    {36, "Aluminium Nitrate", "13473-90-0", "Al(NO3)3", 212.997, "Al+3", 10, 1, "NO3-1", 44, 3},
    {37, "Ammonium Bromide", "12124-97-9", "NH4Br", 97.943, "H+1_NH3", 5, 1, "Br-1", 49, 1},
    {38, "Ammonium Dihydrogen Phosphate", "7722-76-1", "NH4H2PO4", 115.026, "H+1_NH3", 5, 1, "H+1(2)_PO4-3", 45, 1},
    {39, "Ammonium Hydrogen Phosphate", "7783-28-0", "(NH4)2HPO4", 132.057, "H+1_NH3", 5, 2, "H+1_PO4-3", 46, 1},
    {40, "Ammonium Iodide", "12027-06-4", "NH4I", 144.944, "H+1_NH3", 5, 1, "I-1", 63, 1},
    {41, "Ammonium Perchlorate", "7790-98-9", "NH4ClO4", 117.49, "H+1_NH3", 5, 1, "ClO4-1", 64, 1},
    {42, "Ammonium Thiocyanate", "1762-95-4", "NH4SCN", 76.117, "H+1_NH3", 5, 1, "SCN-1", 67, 1},
    {43, "Barium Acetate", "543-80-6", "Ba(CH3COO)2", 255.42, "Ba+2", 13, 1, "Acetic-1", 48, 2},
    {44, "Barium Bromide", "10553-31-8", "BaBr2", 297.138, "Ba+2", 13, 1, "Br-1", 49, 2},
    {45, "Barium Chloride", "10361-37-2", "BaCl2", 208.236, "Ba+2", 13, 1, "Cl-1", 39, 2},
    {46, "Barium Iodide", "13718-50-8", "BaI2", 391.14, "Ba+2", 13, 1, "I-1", 63, 2},
    {47, "Barium Perchlorate", "13465-95-7", "Ba(ClO4)2", 336.232, "Ba+2", 13, 1, "ClO4-1", 64, 2},
    {48, "Beryllium Chloride", "7787-47-5", "BeCl2", 79.9182, "Be+2", 14, 1, "Cl-1", 39, 2},
    {49, "Cadmium Nitrate", "10325-94-7", "Cd(NO3)2", 236.42, "Cd+2", 15, 1, "NO3-1", 44, 2},
    {50, "Cadmium Nitrite", "7790-83-2", "Cd(NO2)2", 204.42, "Cd+2", 15, 1, "NO2-1", 50, 2},
    {51, "Cadmium Perchlorate", "13760-37-7", "Cd(ClO4)2", 311.312, "Cd+2", 15, 1, "ClO4-1", 64, 2},
    {52, "Calcium Bromide", "7789-41-5", "CaBr2", 199.888, "Ca+2", 3, 1, "Br-1", 49, 2},
    {53, "Calcium Iodide", "10102-68-8", "CaI2", 293.89, "Ca+2", 3, 1, "I-1", 63, 2},
    {54, "Calcium Perchlorate", "13477-36-6", "Ca(ClO4)2", 238.982, "Ca+2", 3, 1, "ClO4-1", 64, 2},
    {55, "Cerium Bromide", "14457-87-5", "CeBr3", 379.832, "Ce+3", 16, 1, "Br-1", 49, 3},
    {56, "Cerium Chloride", "7790-86-5", "CeCl3", 246.479, "Ce+3", 16, 1, "Cl-1", 39, 3},
    {57, "Cerium Nitrate", "10108-73-3", "Ce(NO3)3", 326.135, "Ce+3", 16, 1, "NO3-1", 44, 3},
    {58, "Cesium Acetate", "3396-11-0", "CsCH3COO", 191.95, "Cs+1", 17, 1, "Acetic-1", 48, 1},
    {59, "Cesium Bromide", "7787-69-1", "CsBr", 212.809, "Cs+1", 17, 1, "Br-1", 49, 1},
    {60, "Cesium Chloride", "7647-17-8", "CsCl", 168.358, "Cs+1", 17, 1, "Cl-1", 39, 1},
    {61, "Cesium Fluoride", "13400-13-0", "CsF", 151.903, "Cs+1", 17, 1, "F-1", 51, 1},
    {62, "Cesium Hydroxide", "21351-79-1", "CsOH", 149.912, "Cs+1", 17, 1, "OH-1", 43, 1},
    {63, "Cesium Iodide", "7789-17-5", "CsI", 259.81, "Cs+1", 17, 1, "I-1", 63, 1},
    {64, "Cesium Nitrate", "7789-18-6", "CsNO3", 194.91, "Cs+1", 17, 1, "NO3-1", 44, 1},
    {65, "Cesium Nitrite", "13454-83-6", "CsNO2", 178.91, "Cs+1", 17, 1, "NO2-1", 50, 1},
    {66, "Cesium Sulfate", "10294-54-9", "Cs2SO4", 361.868, "Cs+1", 17, 2, "SO4-2", 40, 1},
    {67, "Chromium Chloride", "10025-73-7", "CrCl3", 158.355, "Cr+3", 18, 1, "Cl-1", 39, 3},
    {68, "Chromium Nitrate", "13548-38-4", "Cr(NO3)3", 238.011, "Cr+3", 18, 1, "NO3-1", 44, 3},
    {69, "Cobalt(II) Bromide", "7789-43-7", "CoBr2", 218.741, "Co+2", 19, 1, "Br-1", 49, 2},
    {70, "Cobalt(II) Chloride", "7646-79-9", "CoCl2", 129.839, "Co+2", 19, 1, "Cl-1", 39, 2},
    {71, "Cobalt(II) Iodide", "15238-00-3", "CoI2", 312.743, "Co+2", 19, 1, "I-1", 63, 2},
    {72, "Cobalt(II) Nitrate", "10141-05-6", "Co(NO3)2", 182.943, "Co+2", 19, 1, "NO3-1", 44, 2},
    {73, "Cobalt(II) Perchlorate", "13455-31-7", "Co(ClO4)2", 257.835, "Co+2", 19, 1, "ClO4-1", 64, 2},
    {74, "Copper(II) Bromide", "7789-45-9", "CuBr2", 223.354, "Cu+2", 11, 1, "Br-1", 49, 2},
    {75, "Copper(II) Chloride", "7447-39-4", "CuCl2", 134.452, "Cu+2", 11, 1, "Cl-1", 39, 2},
    {76, "Copper(II) Nitrate", "3251-23-8", "Cu(NO3)2", 187.556, "Cu+2", 11, 1, "NO3-1", 44, 2},
    {77, "Copper(II) Perchlorate", "13770-18-8", "Cu(ClO4)2", 262.448, "Cu+2", 11, 1, "ClO4-1", 64, 2},
    {78, "Europium Bromate", "62667-63-4", "Eu(BrO3)3", 535.666, "Eu+3", 20, 1, "BrO3-1", 55, 3},
    {79, "Europium Bromide", "13759-88-1", "EuBr3", 391.672, "Eu+3", 20, 1, "Br-1", 49, 3},
    {80, "Europium Chloride", "10025-76-0", "EuCl3", 258.319, "Eu+3", 20, 1, "Cl-1", 39, 3},
    {81, "Europium Nitrate", "10138-01-9", "Eu(NO3)3", 337.975, "Eu+3", 20, 1, "NO3-1", 44, 3},
    {82, "Gadolinium Bromate", "28958-27-2", "Gd(BrO3)3", 540.956, "Gd+3", 21, 1, "BrO3-1", 55, 3},
    {83, "Gadolinium Bromide", "13818-75-2", "GdBr3", 396.962, "Gd+3", 21, 1, "Br-1", 49, 3},
    {84, "Gadolinium Chloride", "10138-52-0", "GdCl3", 263.609, "Gd+3", 21, 1, "Cl-1", 39, 3},
    {85, "Gadolinium Nitrate", "10168-81-7", "Gd(NO3)3", 343.265, "Gd+3", 21, 1, "NO3-1", 44, 3},
    {86, "Gadolinium Perchlorate", "14017-52-8", "Gd(ClO4)3", 455.603, "Gd+3", 21, 1, "ClO4-1", 64, 3},
    {87, "Hydrobromic Acid", "10035-10-6", "HBr", 80.9119, "H+1", 6, 1, "Br-1", 49, 1},
    {88, "Hydrogen Thiocyanate", "463-56-9", "HSCN", 59.0859, "H+1", 6, 1, "SCN-1", 67, 1},
    {89, "Hydroiodic Acid", "10034-85-2", "HI", 127.9129, "H+1", 6, 1, "I-1", 63, 1},
    {90, "Lanthanum Bromate", "28958-23-8", "La(BrO3)3", 522.612, "La+3", 22, 1, "BrO3-1", 55, 3},
    {91, "Lanthanum Bromide", "13536-79-3", "LaBr3", 378.618, "La+3", 22, 1, "Br-1", 49, 3},
    {92, "Lanthanum Chloride", "10099-58-8", "LaCl3", 245.265, "La+3", 22, 1, "Cl-1", 39, 3},
    {93, "Lanthanum Nitrate", "10277-43-7", "La(NO3)3", 324.921, "La+3", 22, 1, "NO3-1", 44, 3},
    {94, "Lanthanum Perchlorate", "14017-46-0", "La(ClO4)3", 437.259, "La+3", 22, 1, "ClO4-1", 64, 3},
    {95, "Lead Nitrate", "10099-74-8", "Pb(NO3)2", 331.21, "Pb+2", 23, 1, "NO3-1", 44, 2},
    {96, "Lead Perchlorate", "13637-76-8", "Pb(ClO4)2", 406.102, "Pb+2", 23, 1, "ClO4-1", 64, 2},
    {97, "Lithium Acetate", "546-89-4", "LiCH3COO", 65.986, "Li+1", 7, 1, "Acetic-1", 48, 1},
    {98, "Lithium Bromate", "13550-28-2", "LiBrO3", 134.843, "Li+1", 7, 1, "BrO3-1", 55, 1},
    {99, "Lithium Chlorate", "13453-71-9", "LiClO3", 90.392, "Li+1", 7, 1, "ClO3-1", 56, 1},
    {100, "Lithium Iodide", "10377-51-2", "LiI", 133.846, "Li+1", 7, 1, "I-1", 63, 1},
    {101, "Lithium Nitrate", "7790-69-4", "LiNO3", 68.946, "Li+1", 7, 1, "NO3-1", 44, 1},
    {102, "Lithium Nitrite", "13568-33-7", "LiNO2", 52.946, "Li+1", 7, 1, "NO2-1", 50, 1},
    {103, "Lithium Perchlorate", "7791-03-9", "LiClO4", 106.392, "Li+1", 7, 1, "ClO4-1", 64, 1},
    {104, "Lithium Sulfate", "10377-48-7", "Li2SO4", 109.94, "Li+1", 7, 2, "SO4-2", 40, 1},
    {105, "Magnesium Acetate", "142-72-3", "Mg(CH3COO)2", 142.395, "Mg+2", 4, 1, "Acetic-1", 48, 2},
    {106, "Magnesium Bromide", "7789-48-2", "MgBr2", 184.113, "Mg+2", 4, 1, "Br-1", 49, 2},
    {107, "Magnesium Iodide", "10377-58-9", "MgI2", 278.115, "Mg+2", 4, 1, "I-1", 63, 2},
    {108, "Magnesium Nitrate", "10377-60-3", "Mg(NO3)2", 148.315, "Mg+2", 4, 1, "NO3-1", 44, 2},
    {109, "Magnesium Perchlorate", "10034-81-8", "Mg(ClO4)2", 223.207, "Mg+2", 4, 1, "ClO4-1", 64, 2},
    {110, "Manganese Bromide", "13446-03-2", "MnBr2", 214.746, "Mn+2", 24, 1, "Br-1", 49, 2},
    {111, "Manganese Chloride", "7773-01-5", "MnCl2", 125.844, "Mn+2", 24, 1, "Cl-1", 39, 2},
    {112, "Manganese Nitrate", "10377-66-9", "Mn(NO3)2", 178.948, "Mn+2", 24, 1, "NO3-1", 44, 2},
    {113, "Manganese Perchlorate", "13770-15-5", "Mn(ClO4)2", 253.84, "Mn+2", 24, 1, "ClO4-1", 64, 2},
    {114, "Neodymium Bromate", "15162-92-2", "Nd(BrO3)3", 527.946, "Nd+3", 25, 1, "BrO3-1", 55, 3},
    {115, "Neodymium Bromide", "13536-80-6", "NdBr3", 383.952, "Nd+3", 25, 1, "Br-1", 49, 3},
    {116, "Neodymium Chloride", "10024-93-8", "NdCl3", 250.599, "Nd+3", 25, 1, "Cl-1", 39, 3},
    {117, "Neodymium Nitrate", "10045-95-1", "Nd(NO3)3", 330.255, "Nd+3", 25, 1, "NO3-1", 44, 3},
    {118, "Neodymium Perchlorate", "13498-06-1", "Nd(ClO4)3", 442.593, "Nd+3", 25, 1, "ClO4-1", 64, 3},
    {119, "Nickel Bromide", "13462-88-9", "NiBr2", 218.498, "Ni+2", 26, 1, "Br-1", 49, 2},
    {120, "Nickel Chloride", "7718-54-9", "NiCl2", 129.596, "Ni+2", 26, 1, "Cl-1", 39, 2},
    {121, "Nickel Nitrate", "13138-45-9", "Ni(NO3)2", 182.7, "Ni+2", 26, 1, "NO3-1", 44, 2},
    {122, "Nickel Perchlorate", "13520-61-1", "Ni(ClO4)2", 257.592, "Ni+2", 26, 1, "ClO4-1", 64, 2},
    {123, "Nickel Sulfate", "7786-81-4", "NiSO4", 154.748, "Ni+2", 26, 1, "SO4-2", 40, 1},
    {124, "Perchloric Acid", "7601-90-3", "HClO4", 100.4589, "H+1", 6, 1, "ClO4-1", 64, 1},
    {125, "Potassium Acetate", "127-08-2", "KCH3COO", 98.143, "K+1", 2, 1, "Acetic-1", 48, 1},
    {126, "Potassium Bicarbonate", "298-14-6", "KHCO3", 100.115, "K+1", 2, 1, "H+1_CO3-2", 41, 1},
    {127, "Potassium Bromate", "7758-01-2", "KBrO3", 167.0, "K+1", 2, 1, "BrO3-1", 55, 1},
    {128, "Potassium Bromide", "7758-02-3", "KBr", 119.002, "K+1", 2, 1, "Br-1", 49, 1},
    {129, "Potassium Chlorate", "3811-04-9", "KClO3", 122.549, "K+1", 2, 1, "ClO3-1", 56, 1},
    {130, "Potassium Chromate", "7789-00-6", "K2CrO4", 194.19, "K+1", 2, 2, "CrO4-2", 57, 1},
    {131, "Potassium Dichromate", "7778-50-9", "K2Cr2O7", 294.184, "K+1", 2, 2, "Cr2O7-2", 58, 1},
    {132, "Potassium Ferricyanide", "13746-66-2", "K3Fe(CN)6", 329.247, "K+1", 2, 3, "Fe+3_CN-1(6)", 59, 1},
    {133, "Potassium Ferrocyanide", "13943-58-3", "K4Fe(CN)6", 368.345, "K+1", 2, 4, "Fe+2_CN-1(6)", 60, 1},
    {134, "Potassium Fluoride", "7789-23-3", "KF", 58.096, "K+1", 2, 1, "F-1", 51, 1},
    {135, "Potassium Formate", "590-29-4", "KHCOO", 84.116, "K+1", 2, 1, "Formic-1", 61, 1},
    {136, "Potassium Iodide", "7681-11-0", "KI", 166.003, "K+1", 2, 1, "I-1", 63, 1},
    {137, "Potassium Nitrite", "7758-09-0", "KNO2", 85.103, "K+1", 2, 1, "NO2-1", 50, 1},
    {138, "Potassium Perchlorate", "7778-74-7", "KClO4", 138.549, "K+1", 2, 1, "ClO4-1", 64, 1},
    {139, "Potassium Phosphate", "7778-53-2", "K3PO4", 212.265, "K+1", 2, 3, "PO4-3", 47, 1},
    {140, "Potassium Thiocyanate", "333-20-0", "KSCN", 97.176, "K+1", 2, 1, "SCN-1", 67, 1},
    {141, "Praseodymium Bromate", "15162-93-3", "Pr(BrO3)3", 524.614, "Pr+3", 27, 1, "BrO3-1", 55, 3},
    {142, "Praseodymium Bromide", "13536-53-3", "PrBr3", 380.62, "Pr+3", 27, 1, "Br-1", 49, 3},
    {143, "Praseodymium Chloride", "10361-79-2", "PrCl3", 247.267, "Pr+3", 27, 1, "Cl-1", 39, 3},
    {144, "Praseodymium Nitrate", "15878-77-0", "Pr(NO3)3", 326.923, "Pr+3", 27, 1, "NO3-1", 44, 3},
    {145, "Praseodymium Perchlorate", "13498-07-2", "Pr(ClO4)3", 439.261, "Pr+3", 27, 1, "ClO4-1", 64, 3},
    {146, "Rubidium Acetate", "563-67-7", "RbCH3COO", 144.513, "Rb+1", 28, 1, "Acetic-1", 48, 1},
    {147, "Rubidium Bromide", "7789-39-1", "RbBr", 165.372, "Rb+1", 28, 1, "Br-1", 49, 1},
    {148, "Rubidium Chloride", "7791-11-9", "RbCl", 120.921, "Rb+1", 28, 1, "Cl-1", 39, 1},
    {149, "Rubidium Fluoride", "13446-74-7", "RbF", 104.466, "Rb+1", 28, 1, "F-1", 51, 1},
    {150, "Rubidium Hydroxide", "1310-82-3", "RbOH", 102.475, "Rb+1", 28, 1, "OH-1", 43, 1},
    {151, "Rubidium Iodide", "7790-29-6", "RbI", 212.373, "Rb+1", 28, 1, "I-1", 63, 1},
    {152, "Rubidium Nitrate", "13126-12-0", "RbNO3", 147.473, "Rb+1", 28, 1, "NO3-1", 44, 1},
    {153, "Rubidium Nitrite", "13825-25-7", "RbNO2", 131.473, "Rb+1", 28, 1, "NO2-1", 50, 1},
    {154, "Rubidium Sulfate", "7488-54-2", "Rb2SO4", 266.994, "Rb+1", 28, 2, "SO4-2", 40, 1},
    {155, "Samarium Bromate", "28958-26-1", "Sm(BrO3)3", 534.066, "Sm+3", 29, 1, "BrO3-1", 55, 3},
    {156, "Samarium Bromide", "13759-87-0", "SmBr3", 390.072, "Sm+3", 29, 1, "Br-1", 49, 3},
    {157, "Samarium Chloride", "13465-55-9", "SmCl3", 256.719, "Sm+3", 29, 1, "Cl-1", 39, 3},
    {158, "Samarium Nitrate", "10361-83-8", "Sm(NO3)3", 336.375, "Sm+3", 29, 1, "NO3-1", 44, 3},
    {159, "Samarium Perchlorate", "13569-60-3", "Sm(ClO4)3", 448.713, "Sm+3", 29, 1, "ClO4-1", 64, 3},
    {160, "Scandium Bromide", "13465-59-3", "ScBr3", 284.6679, "Sc+3", 30, 1, "Br-1", 49, 3},
    {161, "Scandium Chloride", "10361-84-9", "ScCl3", 151.3149, "Sc+3", 30, 1, "Cl-1", 39, 3},
    {162, "Scandium Nitrate", "13465-60-6", "Sc(NO3)3", 230.9709, "Sc+3", 30, 1, "NO3-1", 44, 3},
    {163, "Scandium Perchlorate", "14066-05-8", "Sc(ClO4)3", 343.3089, "Sc+3", 30, 1, "ClO4-1", 64, 3},
    {164, "Silver Nitrate", "7761-88-8", "AgNO3", 169.873, "Ag+1", 31, 1, "NO3-1", 44, 1},
    {165, "Silver Perchlorate", "7783-93-9", "AgClO4", 207.319, "Ag+1", 31, 1, "ClO4-1", 64, 1},
    {166, "Sodium Benzoate", "532-32-1", "NaC6H5COO", 144.106, "Na+1", 1, 1, "Benzoic-1", 54, 1},
    {167, "Sodium Bromate", "7789-38-0", "NaBrO3", 150.892, "Na+1", 1, 1, "BrO3-1", 55, 1},
    {168, "Sodium Bromide", "7647-15-6", "NaBr", 102.894, "Na+1", 1, 1, "Br-1", 49, 1},
    {169, "Sodium Chlorate", "7775-09-9", "NaClO3", 106.441, "Na+1", 1, 1, "ClO3-1", 56, 1},
    {170, "Sodium Chromate", "7775-11-3", "Na2CrO4", 161.974, "Na+1", 1, 2, "CrO4-2", 57, 1},
    {171, "Sodium Fluoride", "7681-49-4", "NaF", 41.988, "Na+1", 1, 1, "F-1", 51, 1},
    {172, "Sodium Formate", "141-53-7", "NaHCOO", 68.008, "Na+1", 1, 1, "Formic-1", 61, 1},
    {173, "Sodium Hydrogensuccinate", "2922-54-5", "NaHC4H4O4", 140.071, "Na+1", 1, 1, "H+1_Succinic-2", 62, 1},
    {174, "Sodium Iodide", "7681-82-5", "NaI", 149.895, "Na+1", 1, 1, "I-1", 63, 1},
    {175, "Sodium Perchlorate", "7601-89-0", "NaClO4", 122.441, "Na+1", 1, 1, "ClO4-1", 64, 1},
    {176, "Sodium Phosphate", "7601-54-9", "Na3PO4", 163.941, "Na+1", 1, 3, "PO4-3", 47, 1},
    {177, "Sodium Propanoate", "137-40-6", "NaC2H5COO", 96.0615, "Na+1", 1, 1, "Propanoic-1", 65, 1},
    {178, "Sodium Succinate", "150-90-3", "Na2C4H4O4", 162.053, "Na+1", 1, 2, "Succinic-2", 66, 1},
    {179, "Sodium Sulfite", "7757-83-7", "Na2SO3", 126.038, "Na+1", 1, 2, "SO3-2", 53, 1},
    {180, "Sodium Thiocyanate", "540-72-7", "NaSCN", 81.068, "Na+1", 1, 1, "SCN-1", 67, 1},
    {181, "Sodium Triflate", "2926-30-9", "NaCF3SO3", 172.054, "Na+1", 1, 1, "CF3SO3-1", 68, 1},
    {182, "Strontium Bromide", "10476-81-0", "SrBr2", 247.428, "Sr+2", 32, 1, "Br-1", 49, 2},
    {183, "Strontium Chloride", "10476-85-4", "SrCl2", 158.526, "Sr+2", 32, 1, "Cl-1", 39, 2},
    {184, "Strontium Iodide", "10476-86-5", "SrI2", 341.43, "Sr+2", 32, 1, "I-1", 63, 2},
    {185, "Strontium Nitrate", "10042-76-9", "Sr(NO3)2", 211.63, "Sr+2", 32, 1, "NO3-1", 44, 2},
    {186, "Strontium Perchlorate", "13450-97-0", "Sr(ClO4)2", 286.522, "Sr+2", 32, 1, "ClO4-1", 64, 2},
    {187, "Tetrabutylammonium Bromide", "1643-19-2", "(C4H9)4NBr", 322.373, "Bu4N+1", 33, 1, "Br-1", 49, 1},
    {188, "Tetrabutylammonium Chloride", "1112-67-0", "(C4H9)4NCl", 277.922, "Bu4N+1", 33, 1, "Cl-1", 39, 1},
    {189, "Tetrabutylammonium Fluoride", "429-41-4", "(C4H9)4NF", 261.467, "Bu4N+1", 33, 1, "F-1", 51, 1},
    {190, "Tetraethylammonium Bromide", "71-91-0", "(C2H5)4NBr", 210.158, "Et4N+1", 34, 1, "Br-1", 49, 1},
    {191, "Tetraethylammonium Chloride", "56-34-8", "(C2H5)4NCl", 165.707, "Et4N+1", 34, 1, "Cl-1", 39, 1},
    {192, "Tetraethylammonium Fluoride", "665-46-3", "(C2H5)4NF", 149.252, "Et4N+1", 34, 1, "F-1", 51, 1},
    {193, "Tetraethylammonium Iodide", "68-05-3", "(C2H5)4NI", 257.159, "Et4N+1", 34, 1, "I-1", 63, 1},
    {194, "Tetramethylammonium Bromide", "64-20-0", "(CH3)4NBr", 154.05, "Me4N+1", 35, 1, "Br-1", 49, 1},
    {195, "Tetramethylammonium Chloride", "75-57-0", "(CH3)4NCl", 109.599, "Me4N+1", 35, 1, "Cl-1", 39, 1},
    {196, "Tetramethylammonium Fluoride", "373-68-2", "(CH3)4NF", 93.144, "Me4N+1", 35, 1, "F-1", 51, 1},
    {197, "Tetramethylammonium Nitrate", "1941-24-8", "(CH3)4NNO3", 136.151, "Me4N+1", 35, 1, "NO3-1", 44, 1},
    {198, "Thallium Acetate", "563-68-8", "TlCH3COO", 263.428, "Tl+1", 36, 1, "Acetic-1", 48, 1},
    {199, "Thallium Nitrite", "13826-63-6", "TlNO2", 250.388, "Tl+1", 36, 1, "NO2-1", 50, 1},
    {200, "Thallium Perchlorate", "13453-40-2", "TlClO4", 303.834, "Tl+1", 36, 1, "ClO4-1", 64, 1},
    {201, "Uranyl Chloride", "7791-26-6", "UO2Cl2", 340.934, "UO2+2", 37, 1, "Cl-1", 39, 2},
    {202, "Uranyl Nitrate", "10102-06-4", "UO2(NO3)2", 394.038, "UO2+2", 37, 1, "NO3-1", 44, 2},
    {203, "Uranyl Perchlorate", "13093-00-0", "UO2(ClO4)2", 468.93, "UO2+2", 37, 1, "ClO4-1", 64, 2},
    {204, "Uranyl Sulfate", "1314-64-3", "UO2SO4", 732.172, "UO2+2", 37, 2, "SO4-2", 40, 2},
    {205, "Yttrium Bromate", "14017-39-1", "Y(BrO3)3", 472.6119, "Y+3", 38, 1, "BrO3-1", 55, 3},
    {206, "Yttrium Chloride", "10361-92-9", "YCl3", 195.2649, "Y+3", 38, 1, "Cl-1", 39, 3},
    {207, "Yttrium Nitrate", "10361-93-0", "Y(NO3)3", 274.9209, "Y+3", 38, 1, "NO3-1", 44, 3},
    {208, "Zinc Bromide", "7699-45-8", "ZnBr2", 225.198, "Zn+2", 12, 1, "Br-1", 49, 2},
    {209, "Zinc Nitrate", "7779-88-6", "Zn(NO3)2", 189.39, "Zn+2", 12, 1, "NO3-1", 44, 2},
    {210, "Zinc Perchlorate", "7790-98-9", "Zn(ClO4)2", 264.282, "Zn+2", 12, 1, "ClO4-1", 64, 2},
};
#define TF_NELECTROLYTE ((int)(sizeof(tf_electrolytes) / sizeof(tf_electrolytes[0])))

/* ---------------------------------------------------------------- sets */
static const int set5_hydrate_formers[] = {1, 4, 5, 6, 7, 3, 2, 19, 16, 21, 23, 24, 33, 34};
static const int set6_gas_hydrates[] = {18, 1, 4, 5, 6, 7, 3, 2, 19, 16, 21, 23, 24, 33, 34,
                                        8, 9, 47, 25, 26, 27, 28, 29};
static const int set7_hydrogen[] = {15, 44, 45, 46, 20, 22, 21, 2, 1, 3, 17, 16, 18};
static const int set8_inhibitors[] = {25, 26, 27, 28, 29};
static const int set9_lng_std[] = {1, 2, 4, 5, 6, 7, 8, 9};
static const int set10_lng_ext[] = {1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17,
                                    18, 19, 20, 21};
static const int set11_heavy[] = {10, 11, 12, 13, 14, 48, 43, 49, 30, 31, 32};
static const int set13_sulfur[] = {19, 36, 37, 38, 39, 40, 51};
static const int set14_refrigerants[] = {41, 42, 50, 5, 6, 34, 35, 3};
static const int eset2_salts[] = {1, 2, 3, 4, 52, 208};
static int set1_all[TF_NBUILTIN];

#define NEL(a) ((int)(sizeof(a) / sizeof(a[0])))

static const char *set_name(int type, int id)
{
    if (type == 1) {
        switch (id) {
        case 1: return "All Pure Components";
        case 5: return "Hydrate Formers";
        case 6: return "Gas Hydrates";
        case 7: return "Hydrogen Related";
        case 8: return "Hydrate Inhibitors";
        case 9: return "LNG Standard";
        case 10: return "LNG Extended";
        case 11: return "Petroleum Heavy Hydrocarbons";
        case 13: return "Sulfur Compounds";
        case 14: return "Refrigerants";
        }
    } else if (type == 2) {
        if (id == 2) return "Inhibitor Salts";
    }
    return NULL;
}

int tf_set_members(int type, int id, const int **ids)
{
    int i;
    if (type == 1) {
        switch (id) {
        case 1:
            for (i = 0; i < TF_NBUILTIN; i++) set1_all[i] = tf_builtins[i].id;
            *ids = set1_all; return TF_NBUILTIN;
        case 5: *ids = set5_hydrate_formers; return NEL(set5_hydrate_formers);
        case 6: *ids = set6_gas_hydrates; return NEL(set6_gas_hydrates);
        case 7: *ids = set7_hydrogen; return NEL(set7_hydrogen);
        case 8: *ids = set8_inhibitors; return NEL(set8_inhibitors);
        case 9: *ids = set9_lng_std; return NEL(set9_lng_std);
        case 10: *ids = set10_lng_ext; return NEL(set10_lng_ext);
        case 11: *ids = set11_heavy; return NEL(set11_heavy);
        case 13: *ids = set13_sulfur; return NEL(set13_sulfur);
        case 14: *ids = set14_refrigerants; return NEL(set14_refrigerants);
        }
    } else if (type == 2) {
        if (id == 2) { *ids = eset2_salts; return NEL(eset2_salts); }
    }
    *ids = NULL;
    return -1;
}

/* ----------------------------------------------------------- lookups */
const tf_builtin *tf_builtin_by_id(int id)
{
    if (id < 1 || id > TF_NBUILTIN) return NULL;
    return &tf_builtins[id - 1];
}

static int synonym_match(const char *list, const char *name)
{
    char buf[128];
    const char *p = list;
    while (p && *p) {
        const char *e = strchr(p, '|');
        size_t n = e ? (size_t)(e - p) : strlen(p);
        if (n < sizeof buf) {
            memcpy(buf, p, n);
            buf[n] = 0;
            if (tf_strieq(buf, name)) return 1;
        }
        p = e ? e + 1 : NULL;
    }
    return 0;
}

int tf_builtin_id_by_name(const char *name)
{
    int i;
    for (i = 0; i < TF_NBUILTIN; i++)
        if (tf_strieq(tf_builtins[i].name, name)) return tf_builtins[i].id;
    for (i = 0; i < TF_NBUILTIN; i++)
        if (synonym_match(tf_builtins[i].synonyms, name)) return tf_builtins[i].id;
    return 0;
}

const tf_electrolyte *tf_electrolyte_by_id(int id)
{
    if (id < 1 || id > TF_NELECTROLYTE) return NULL;
    return &tf_electrolytes[id - 1];
}

const char *tf_electrolyte_name(int id)
{
    const tf_electrolyte *e = tf_electrolyte_by_id(id);
    return e ? e->name : NULL;
}

int tf_electrolyte_count(void) { return TF_NELECTROLYTE; }

/* built-in property by the TF_CP_* numbering (engine.h) */
double tf_builtin_property(const tf_builtin *b, int idx)
{
    double zc = 0.2905 - 0.085 * b->omega;
    double vc = zc * TF_RGAS * b->tc / (b->pc * 1e6);
    int cn = 0;
    const char *f = b->formula;
    switch (idx) {
    case 1: return b->tc;
    case 2: return b->pc;
    case 3: return 1.0 / vc;
    case 4: return b->omega;
    case 5: case 6: return b->mw;
    case 7: return b->ttp;
    case 8: return b->ptp;
    case 9: return b->tb;
    case 10: return b->tm;
    case 11: {
        /* lower heating value from the formula for C/H/O/N/S species, J/mol */
        int nc = 0, nh = 0, no = 0, other = 0;
        const char *q = f;
        while (*q) {
            char el = *q++;
            int k = 0, lower = 0;
            if (*q >= 'a' && *q <= 'z') { lower = 1; q++; }
            while (*q >= '0' && *q <= '9') k = k * 10 + (*q++ - '0');
            if (k == 0) k = 1;
            if (lower) { other = 1; continue; }
            if (el == 'C') nc += k; else if (el == 'H') nh += k; else if (el == 'O') no += k;
            else if (el == 'N' || el == 'S') ;
            else other = 1;
        }
        if (other || (nc == 0 && nh == 0)) return 0.0;
        /* products CO2(g), H2O(g); rough group estimate of the heat of formation */
        return 393.5e3 * nc + 120.9e3 * nh - 45.0e3 * nc - 190.0e3 * no;
    }
    case 12: return b->hfus;
    case 13: return isnan(b->hfus) ? NAN : 0.0;   /* neglected */
    case 14: {
        /* water: ice is less dense; others: 10 % of the liquid volume at Tm */
        double tr = fmin((isnan(b->tm) ? b->tb : b->tm) / b->tc, 0.99);
        double vl = TF_RGAS * b->tc / (b->pc * 1e6) * pow(0.29056 - 0.08775 * b->omega, 1.0 + pow(1.0 - tr, 2.0 / 7.0));
        if (isnan(b->hfus)) return NAN;
        return b->id == TF_ID_WATER ? -1.634e-6 : 0.10 * vl;
    }
    case 15: return 0.7915 * b->tc;                               /* eps/k, Tee-Gotoh-Stewart */
    case 16: return 0.1 * 0.809 * pow(vc * 1e6, 1.0 / 3.0);       /* sigma nm */
    case 17: return 0.29056 - 0.08775 * b->omega;
    case 26: return vc;
    case 27: return zc;
    case 28: return 0.0;
    case 29: {
        double v = (0.29056 - 0.08775 * b->omega);
        double tr = fmin(288.71 / b->tc, 0.99);
        double vl = TF_RGAS * b->tc / (b->pc * 1e6) * pow(v, 1.0 + pow(1.0 - tr, 2.0 / 7.0));
        return b->mw / 1000.0 / vl / 999.0;
    }
    case 30:
        while (*f) {
            if (*f == 'C' && !(f[1] >= 'a' && f[1] <= 'z')) {
                int k = 0;
                f++;
                while (*f >= '0' && *f <= '9') k = k * 10 + (*f++ - '0');
                cn += k ? k : 1;
            } else f++;
        }
        return (double)cn;
    case 31: return NAN;
    case 32: {
        double v = (0.29056 - 0.08775 * b->omega);
        double tr = fmin(298.15 / b->tc, 0.99);
        return TF_RGAS * b->tc / (b->pc * 1e6) * pow(v, 1.0 + pow(1.0 - tr, 2.0 / 7.0));
    }
    }
    return NAN;
}

/* --------------------------------------------------------- sources */
/* the key of the literature sample rows of the library's resources */
typedef struct { const char *key, *citation, *url, *ext; } tf_source;
static const tf_source tf_sources[] = {
    {"IdealSolubility", "Ideal solubility from the Schroder-van Laar equation with the component's melting point and enthalpy of fusion; computed sample data, not measurements.", "", ""},
};
#define TF_NSOURCES ((int)(sizeof(tf_sources) / sizeof(tf_sources[0])))

void tf_lookup_src_id_c(const char *key, int *id, int *stat)
{
    char k[33];
    int i;
    tf_get_str(key, 32, k);
    *id = 0;
    for (i = 0; i < TF_NSOURCES; i++)
        if (tf_strieq(tf_sources[i].key, k)) { *id = i + 1; *stat = TF_OK; return; }
    *stat = TF_ERR_NOTFOUND;
}

void tf_get_ref_info_c(int *id, char *key, char *citation, char *url, char *ext_id, int *stat)
{
    const tf_source *s = (*id >= 1 && *id <= TF_NSOURCES) ? &tf_sources[*id - 1] : NULL;
    tf_put_str(key, 32, s ? s->key : "");
    tf_put_str(citation, 1024, s ? s->citation : "");
    tf_put_str(url, 256, s ? s->url : "");
    tf_put_str(ext_id, 32, s ? s->ext : "");
    *stat = s ? TF_OK : TF_ERR_NOTFOUND;
}

/* ------------------------------------------------ catalogue exports */
void tf_get_builtin_compset_name_c(int *type, int *id, char *name, int *stat)
{
    const char *s = set_name(*type, *id);
    tf_put_str(name, 64, s ? s : "");
    *stat = s ? TF_OK : TF_ERR_NOTFOUND;
}

void tf_get_builtin_compset_size_c(int *type, int *id, int *n, int *stat)
{
    const int *ids;
    int k = tf_set_members(*type, *id, &ids);
    *n = k < 0 ? 0 : k;
    *stat = k < 0 ? TF_ERR_NOTFOUND : TF_OK;
}

void tf_get_builtin_compset_member_ids_c(int *type, int *id, int *n, int *out, int *stat)
{
    const int *ids;
    int k = tf_set_members(*type, *id, &ids), i;
    if (k < 0) { *stat = TF_ERR_NOTFOUND; return; }
    for (i = 0; i < *n && i < k; i++) out[i] = ids[i];
    for (; i < *n; i++) out[i] = 0;
    *stat = (*n < k) ? TF_ERR_SIZE : TF_OK;
}

void tf_get_builtin_comp_name_c(int *type, int *id, char *name, int *stat)
{
    const char *s = NULL;
    if (*type == 1) { const tf_builtin *b = tf_builtin_by_id(*id); s = b ? b->name : NULL; }
    else if (*type == 2) s = tf_electrolyte_name(*id);
    tf_put_str(name, 64, s ? s : "");
    *stat = s ? TF_OK : TF_ERR_NOTFOUND;
}

void tf_get_builtin_comp_id_c(int *type, const char *syn, int *id, int *stat)
{
    char s[65];
    tf_get_str(syn, 64, s);
    *id = *type == 1 ? tf_builtin_id_by_name(s) : 0;
    *stat = *id ? TF_OK : TF_ERR_NOTFOUND;
}

void tf_get_builtin_comp_property_c(int *type, int *id, int *idx, double *v, int *stat)
{
    const tf_builtin *b = *type == 1 ? tf_builtin_by_id(*id) : NULL;
    *v = NAN;
    if (!b || *idx < 1 || *idx > TF_NCPROP) { *stat = TF_ERR_ARG; return; }
    *v = tf_builtin_property(b, *idx);
    *stat = TF_OK;
}

void tf_get_builtin_comp_string_c(int *type, int *id, int *idx, char *v, int *stat)
{
    const char *s = NULL;
    if (*type == 1) {
        const tf_builtin *b = tf_builtin_by_id(*id);
        if (b) {
            switch (*idx) {
            case 1: s = b->formula; break;
            case 2: s = b->cas; break;
            case 3: s = b->synonyms; break;
            case 4: s = b->iupac; break;
            case 5: s = b->smiles; break;
            }
        }
    }
    tf_put_str(v, 256, s ? s : "");
    *stat = s ? TF_OK : TF_ERR_ARG;
}

/* ------------------------------------------------- attribute names */
static const char *comp_prop_names[TF_NCPROP + 1][2] = {
    {"", ""},
    {"Critical Temperature", "K"}, {"Critical Pressure", "MPa"}, {"Critical Density", "mol/m3"},
    {"Acentric Factor", "-"}, {"Molar Mass", "g/mol"}, {"Molecular Weight", "g/mol"},
    {"Triple Point Temperature", "K"}, {"Triple Point Pressure", "MPa"},
    {"Normal Boiling Point", "K"}, {"Melting Point", "K"}, {"Lower Heating Value", "J/mol"},
    {"Enthalpy of Fusion", "J/mol"}, {"Heat Capacity Change of Fusion", "J/(mol K)"},
    {"Volume Change of Fusion", "m3/mol"}, {"Lennard-Jones Energy Parameter", "K"},
    {"Lennard-Jones Diameter", "nm"}, {"Rackett Compressibility Factor", "-"},
    {"Solid Transition 1 Temperature", "K"}, {"Solid Transition 1 Enthalpy", "J/mol"},
    {"Solid Transition 2 Temperature", "K"}, {"Solid Transition 2 Enthalpy", "J/mol"},
    {"Solid Transition 3 Temperature", "K"}, {"Solid Transition 3 Enthalpy", "J/mol"},
    {"Solid Transition 4 Temperature", "K"}, {"Solid Transition 4 Enthalpy", "J/mol"},
    {"Critical Volume", "m3/mol"}, {"Critical Compressibility Factor", "-"},
    {"Dipole Moment", "D"}, {"Specific Gravity", "-"}, {"Carbon Number", "-"},
    {"Ideal Gas Enthalpy of Formation", "J/mol"}, {"Liquid Molar Volume", "m3/mol"},
};
static const char *comp_flag_names[TF_NCFLAG + 1][2] = {
    {"", ""}, {"Can Form Solid", "-"}, {"Hydrate Former", "-"}, {"Associating", "-"},
    {"Hydrogen Spin Isomer", "-"},
};
static const char *phase_prop_names[TF_NPPROP + 1][2] = {
    {"", ""},
    {"Phase Mole Fraction", "-"}, {"Phase Mass Fraction", "-"}, {"Molar Mass", "g/mol"},
    {"Molar Density", "mol/m3"}, {"Mass Density", "kg/m3"}, {"Pressure", "MPa"},
    {"Temperature", "K"}, {"Phase Volume Fraction", "-"}, {"Entropy", "J/(mol K)"},
    {"Enthalpy", "J/mol"}, {"Internal Energy", "J/mol"}, {"Gibbs Energy", "J/mol"},
    {"Helmholtz Energy", "J/mol"}, {"Compressibility Factor", "-"},
    {"Isobaric Heat Capacity", "J/(mol K)"}, {"Isochoric Heat Capacity", "J/(mol K)"},
    {"Speed of Sound", "m/s"}, {"Joule-Thomson Coefficient", "K/MPa"},
    {"Molar Volume", "m3/mol"}, {"Viscosity Basis (Single Phase)", "-"},
    {"Residual Entropy", "J/(mol K)"}, {"Residual Enthalpy", "J/mol"},
    {"Residual Gibbs Energy", "J/mol"}, {"Isothermal Compressibility", "1/MPa"},
    {"Isobaric Expansivity", "1/K"}, {"Excess Enthalpy", "kJ/mol"},
    {"Departure Enthalpy", "kJ/mol"}, {"Exergy", "MJ/m3"}, {"Viscosity", "Pa s"},
    {"Thermal Conductivity", "W/(m K)"}, {"Surface Tension", "N/m"},
    {"Relative Permittivity", "-"}, {"Azeotrope", "-"}, {"Vapour Pressure", "MPa"},
    {"K-Value", "-"}, {"Weight", "kg/mol"}, {"Ortho-Hydrogen Fraction", "-"},
    {"Ortho-Hydrogen Fraction (Initial)", "-"}, {"Ortho-Hydrogen Fraction (Equilibrium)", "-"},
    {"Ortho-Para Conversion Heat", "J/mol"}, {"Para-Hydrogen Fraction", "-"},
};

void tf_get_component_attribute_info_c(int *type, int *idx, char *name, char *unit, int *stat)
{
    const char *n = NULL, *u = NULL;
    int i = *idx;
    if (*type == 1 && i >= 1 && i <= TF_NCPROP) { n = comp_prop_names[i][0]; u = comp_prop_names[i][1]; }
    else if (*type == 3 && i >= 1 && i <= TF_NCFLAG) { n = comp_flag_names[i][0]; u = comp_flag_names[i][1]; }
    tf_put_str(name, 64, n ? n : "");
    tf_put_str(unit, 64, u ? u : "");
    *stat = n ? TF_OK : TF_ERR_ARG;
}

void tf_get_phase_attribute_info_c(int *type, int *idx, char *name, char *unit, int *stat)
{
    const char *n = NULL, *u = NULL;
    int i = *idx;
    if (*type == 1 && i >= 1 && i <= TF_NPPROP) { n = phase_prop_names[i][0]; u = phase_prop_names[i][1]; }
    tf_put_str(name, 64, n ? n : "");
    tf_put_str(unit, 64, u ? u : "");
    *stat = n ? TF_OK : TF_ERR_ARG;
}

/* ------------------------------------------------------ messages */
void tf_get_status_message_c(int *code, char *msg)
{
    const char *s = NULL;
    char buf[256];
    switch (*code) {
    case TF_OK: s = "Success."; break;
    case TF_CANCELLED: s = "The calculation was cancelled."; break;
    case TF_ERR_ARG: s = "Invalid argument or index."; break;
    case TF_ERR_NOFEED: s = "No feed is defined: set the components and their amounts first."; break;
    case TF_ERR_NOTFOUND: s = "Unknown name, id or key."; break;
    case TF_ERR_RANGE: s = "No solution was found within the allowed range."; break;
    case TF_ERR_MODEL: s = "The selected model is not valid for this feed."; break;
    case TF_ERR_IO: s = "The file could not be written."; break;
    case TF_ERR_NOSTATE: s = "No calculated state, or the phase index is out of range."; break;
    case TF_ERR_SIZE: s = "Too many components, or a buffer is too small."; break;
    case TF_ALERT_NO_CRITICAL: s = "Warning: no critical point was found for the phase envelope."; break;
    case TF_ALERT_NO_SOLID_FORMER: s = "Warning: no component of the feed can form a solid."; break;
    default: s = tf_hydrate_solid_pseudo_ion_status_message(*code); break;
    }
    if (!s) {
        snprintf(buf, sizeof buf, "Engine status code %d.", *code);
        s = buf;
    }
    tf_put_str(msg, 256, s);
}

/* Licence check of the stand-in: always refused (it holds no licence). */
void tf_license_valid_c(int *i_valid)
{
    *i_valid = 0;
}
