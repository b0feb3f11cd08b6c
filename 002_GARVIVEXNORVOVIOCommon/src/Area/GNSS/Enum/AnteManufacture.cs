/*
 * Holds two integer enums, antenna maker codes and the RINEX format version, each counting up from
 * 0.
 */
using System;

namespace GARVIVEX.NORVOVIO.Common.Area.GNSS.Enum
{
    /// <summary>
    /// All 36 members carry explicit values 0 through 35 with no gaps. A new maker needs the next
    /// free number so that existing codes stay unchanged.
    /// </summary>
    public enum AnteManufacture
    {
        AM_VELNEVAN = 0,  
        AM_3SNAVIGATION = 1,
        AM_AEROANTENNA = 2,
        AM_ALLEN_OSBORNE = 3,
        AM_ALTUS = 4, 
        AM_ANTCOM = 5,  
        AM_ASHTECH = 6,  
        AM_CHAMPION_INSTRUMENTS = 7,
        AM_DATAGRID = 8,  
        AM_GUTEC = 9,  
        AM_HARXON = 10,  
        AM_HEMISPHERE = 11,  
        AM_HI_TARGET = 12,  
        AM_HORIZON  = 13,  
        AM_ITT  = 14,   
        AM_JAVAD = 15,   
        AM_KOLIDA = 16,   
        AM_LEICA = 17,   
        AM_MACROMETER = 18,   
        AM_MAGELLAN_PROFESSIONAL = 19,   
        AM_MICRO_PULSE = 20,
        AM_NAVCOM = 21,
        AM_NAVXPERIENCE = 22,   
        AM_NOVATEL = 23,   
        AM_RUSNAVGEOSET = 24,   
        AM_SENSOR_SYSTEMS = 25,   
        AM_SEPTENTRIO = 26,   
        AM_SMI = 27,   
        AM_SOKKIA = 28,   
        AM_SOUTH = 29,   
        AM_SPECTRA_PRECISION = 30,   
        AM_STONEX = 31,   
        AM_THALES = 32,  
        AM_TI_ASAHI = 33,
        AM_TOPCON = 34,   
        AM_TRIMBLE = 35,
    }

    /// <summary>
    /// The default value 0 selects version 2.11, and 3.02 is 1.
    /// </summary>
    public enum RINEXVersion
    {
        VER_2_11 = 0,            //2.11
        VER_3_02 = 1,            //3.02
    }
}
