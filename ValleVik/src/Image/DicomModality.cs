/*
 * Declares an int-backed enumeration of named constants, so other code can store and compare these
 * members instead of raw numbers.
 */
namespace ValleVik.Image
{
    /// <summary>
    /// Every member has an explicit, distinct value, so reordering or adding members leaves
    /// existing values unchanged; casting any other int still yields a DicomModality without error.
    /// </summary>
    public enum DicomModality: int
    {
        M_AS = 16723,
        M_AU = 16725,
        M_BI = 16969,
        M_CD = 17220,
        M_CF = 17222,
        M_CP = 17232,
        M_CR = 17234,
        M_CS = 17235,
        M_CT = 17236,
        M_DD = 17476,
        M_DF = 17478,
        M_DG = 17479,
        M_DM = 17485,
        M_DS = 17491,
        M_DX = 17496,
        M_EC = 17731,
        M_ES = 17747,
        M_FA = 17985,
        M_FS = 18003,
        M_GM = 18253,
        M_HD = 18500,
        /// <summary>
        /// This member is declared before M_HC but has the larger value, so Enum.GetValues returns
        /// M_HC first.
        /// </summary>
        M_IO = 18767,
        M_HC = 18499,
        M_LP = 19536,
        M_MA = 19777,
        M_MG = 19783,
        M_MR = 19794,
        M_MS = 19795,
        M_NM = 20045,
        M_OT = 20308,
        M_PT = 20564,
        M_PX = 20568,
        M_RF = 21062,
        M_RG = 21063,
        M_RT = 21076,
        M_SM = 21325,
        M_SR = 21330,
        M_ST = 21332,
        M_TG = 21575,
        M_US = 21843,
        M_VF = 22086,
        M_XA = 22593,
        M_XC = 22595
    }
}
