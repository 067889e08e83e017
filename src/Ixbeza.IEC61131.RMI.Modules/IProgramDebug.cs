/*
 * Declares reads and writes of typed variables by name, each returning a bool, plus an UnlockWrite
 * call that takes a string key.
 */
namespace Ixbeza.IEC61131.RMI.Modules
{
    public interface IProgramDebug
    {
        bool UnlockWrite(string key);


        bool ReadBool(string name, out bool value);

        /// <summary>
        /// Both the UINT8 and SINT8 reads use C# char, which is a 16-bit unsigned type.
        /// </summary>
        bool ReadUINT8(string name, out char value);

        bool ReadSINT8(string name, out char value);

        bool ReadUINT16(string name, out ushort value);

        bool ReadSINT16(string name, out short value);

        /// <summary>
        /// C# ulong and long are 64 bits wide, so they hold the full range of the 32-bit types
        /// named here.
        /// </summary>
        bool ReadUINT32(string name, out ulong value);

        bool ReadSINT32(string name, out long value);

        bool ReadFloat(string name, out float value);

        bool ReadDouble(string name, out double value);

        bool ReadString(string name, out string value);


        bool WriteBool(string name, bool value);

        bool WriteUINT8(string name, char value);

        bool WriteSINT8(string name, char value);

        bool WriteUINT16(string name, ushort value);

        bool WriteSINT16(string name, short value);

        bool WriteUINT32(string name, ulong value);

        bool WriteSINT32(string name, long value);

        bool WriteFloat(string name, float value);

        bool WriteDouble(string name, double value);

        bool WriteString(string name, string value);
    }
}
