/*
 * Variable types; real is the only one, hkFloatVariable's fixed type.
 */
namespace LanroRen
{
    public enum hkVariableTypeEnum
    {
        VARIABLE_TYPE_REAL
    }
}
