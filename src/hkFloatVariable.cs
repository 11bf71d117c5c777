/*
 * A named document variable, always of the real type, that others reach through the entry point it
 * makes for itself.
 */
namespace LanroRen
{
    public class hkFloatVariable
    {
        public hkFloatVariable()
        {
            RefEntryPoint = new hkRefEntryPoint(this);
        }

        public string Name { get; set; }

        public hkIRefBase RefEntryPoint { get; private set; }

        public hkVariableTypeEnum Type
        {
            get { return hkVariableTypeEnum.VARIABLE_TYPE_REAL; }
        }
    }
}
