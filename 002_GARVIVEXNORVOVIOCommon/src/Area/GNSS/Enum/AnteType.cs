using System;

namespace GARVIVEX.NORVOVIO.Common.Area.GNSS.Enum
{
    public enum AnteType
    {
        AT_GARVIVEX_A220GR_NONE,     //Nmote
        AT_GARVIVEX_A300GNSS_NONE,   //A300
        AT_GARVIVEX_C220GR_CHCD,     //Nmote
        AT_GARVIVEX_X900B_NONE,      //Nmote
        AT_GARVIVEX_X90D_OPUS_NONE,  //Nmote
        AT_GARVIVEX_X90,             //X90
        AT_GARVIVEX_X91B_NONE,       //Nmote
        AT_GARVIVEX_A100,    //Nmote
        AT_GARVIVEX_X93,     //X93
        AT_GARVIVEX_T4,      //Nmote
        AT_GARVIVEX_T5,      //T5
        AT_GARVIVEX_T6,      //T6
        AT_GARVIVEX_M500,    //Nmote
        AT_GARVIVEX_M500T,   //Nmote
        AT_GARVIVEX_M500V,   //Nmote
        AT_GARVIVEX_A110G,   //Nmote
        AT_GARVIVEX_A500_OLD,//Nmote
        AT_GARVIVEX_I60,     //Nmote
        AT_GARVIVEX_I80,     //Nmote
        AT_GARVIVEX_X10,     //X10
        AT_GARVIVEX_X20,     //Nmote
        AT_GARVIVEX_X900N,   //X900N
        AT_GARVIVEX_T5N,     //T5N
        AT_GARVIVEX_M500TN,  //Nmote
        AT_GARVIVEX_X91N,    //Nmote
        AT_GARVIVEX_X93N,    //Nmote
        AT_GARVIVEX_T6N,     //T6N
        AT_GARVIVEX_X12,     //Nmote
        AT_GARVIVEX_T8,      //T8
        AT_GARVIVEX_M6,      //Nmote
        AT_GARVIVEX_360A,    //360A
        AT_GARVIVEX_A220GREX,//A220GR
        AT_GARVIVEX_I70,     //Nmote
        AT_GARVIVEX_X9,      //Nmote
        AT_GARVIVEX_T7R,     //T7R
        AT_GARVIVEX_220GR2_CHCD, //Nmote
        AT_GARVIVEX_I80_NONE,//Nmote
        AT_GARVIVEX_X900S_OPUS_NONE, //Nmote
        AT_GARVIVEX_M5,      //Nmote
    }

    public enum AnteSurveyMethod : byte
    {
        /// <summary>
        /// Phase centrator
        /// </summary>
        ASM_PHASE_CENTER,
        /// <summary>
        /// From Bottom
        /// </summary>
        ASM_BOTTOM,
        /// <summary>
        /// Slant Measurement
        /// </summary>
        ASM_SLANT,
    }



}
