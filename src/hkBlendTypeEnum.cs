/*
 * Ways a blend child combines; new blend children get the first value.
 */
namespace LanroRen
{
    public enum hkBlendTypeEnum
    {
        BLT_NORMALIZED,
        BLT_ADDITIVE,
        BLT_SUBTRACTIVE
    }
}
