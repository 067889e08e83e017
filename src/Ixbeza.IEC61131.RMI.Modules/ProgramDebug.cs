using System;
using System.Xml;
using System.Xml.Serialization;

namespace Ixbeza.IEC61131.RMI.Modules
{
    /// <summary>
    /// Every method here sends one request to the "ProgramDebug" module over the shared connection
    /// and blocks for a single typed reply; there is no retry or caching, so each call is one round
    /// trip.
    /// </summary>
    public class ProgramDebug : IProgramDebug
    {
        /// <summary>
        /// Supplied by the caller and never replaced after construction; this class does not open
        /// or close it, so its lifetime belongs to whoever created it.
        /// </summary>
        protected Util.Connection connection_;

        public ProgramDebug(Util.Connection c)
        {
            connection_ = c;
        }

        /// <summary>
        /// Unlock the variable writing
        /// </summary><param name="key">key required to unlock task</param>
        /// <returns>boolean indicating success/failure of the request</returns>
        public virtual Boolean UnlockWrite(string key)
        {
            var c = new CommTypes.UnlockWrite();
            c.key = key;
            // Send returns either a MessageError or an instance of the reply type named here. If
            // the reply type passed does not match the request class, the cast below throws
            // InvalidCastException rather than returning false.
            object r = connection_.Send("ProgramDebug", c, typeof(CommTypes.UnlockWriteReply));
            // A MessageError always becomes an exception carrying its returned text; a false
            // result only ever comes from the reply itself, so callers must handle both paths.
            if (r is MessageError)
            {
                throw new System.Exception(((MessageError)r).returned);
            }
            else
            {
                var cr = (CommTypes.UnlockWriteReply)r;
                // False means the controller answered but refused the key; writes made after a
                // refusal are expected to report failure through their own success flag.
                return cr.unlocked;
            }
        }

        /// <summary>
        /// Reads the value of a bool variable
        /// </summary><param name="name">the name of the variable to be read</param>
        /// <param name="value">value read from variable</param><returns>boolean indicating success/failure of the request</returns>
        public virtual Boolean ReadBool(string name, out Boolean value)
        {
            var c = new CommTypes.ReadBool();
            c.name = name;
            object r = connection_.Send("ProgramDebug", c, typeof(CommTypes.ReadBoolReply));
            if (r is MessageError)
            {
                throw new System.Exception(((MessageError)r).returned);
            }
            else
            {
                var cr = (CommTypes.ReadBoolReply)r;
                // The out parameter is set even when success is false, so check the return value
                // before trusting it.
                value = cr.value;
                return cr.success;
            }
        }

        /// <summary>
        /// Reads the value of a UINT8 variable
        /// </summary><param name="name">the name of the variable to be read</param>
        /// <param name="value">value read from variable</param><returns>boolean indicating success/failure of the request</returns>
        public virtual Boolean ReadUINT8(string name, out char value)
        {
            // UINT8 travels as char on both sides, so the XML holds whatever XmlSerializer writes
            // for a char, not a byte count; any change here must also change ReadUINT8Reply and
            // WriteUINT8 to keep the wire format matching.
            var c = new CommTypes.ReadUINT8();
            c.name = name;
            object r = connection_.Send("ProgramDebug", c, typeof(CommTypes.ReadUINT8Reply));
            if (r is MessageError)
            {
                throw new System.Exception(((MessageError)r).returned);
            }
            else
            {
                var cr = (CommTypes.ReadUINT8Reply)r;
                value = cr.value;
                return cr.success;
            }
        }

        /// <summary>
        /// Reads the value of a SINT8 variable
        /// </summary><param name="name">the name of the variable to be read</param>
        /// <param name="value">value read from variable</param><returns>boolean indicating success/failure of the request</returns>
        public virtual Boolean ReadSINT8(string name, out char value)
        {
            // SINT8 shares the char mapping with UINT8, so an out value gives no sign information;
            // interpreting it as signed is up to the caller.
            var c = new CommTypes.ReadSINT8();
            c.name = name;
            object r = connection_.Send("ProgramDebug", c, typeof(CommTypes.ReadSINT8Reply));
            if (r is MessageError)
            {
                throw new System.Exception(((MessageError)r).returned);
            }
            else
            {
                var cr = (CommTypes.ReadSINT8Reply)r;
                value = cr.value;
                return cr.success;
            }
        }

        /// <summary>
        /// Reads the value of a UINT16 variable
        /// </summary><param name="name">the name of the variable to be read</param>
        /// <param name="value">value read from variable</param><returns>boolean indicating success/failure of the request</returns>
        public virtual Boolean ReadUINT16(string name, out ushort value)
        {
            var c = new CommTypes.ReadUINT16();
            c.name = name;
            object r = connection_.Send("ProgramDebug", c, typeof(CommTypes.ReadUINT16Reply));
            if (r is MessageError)
            {
                throw new System.Exception(((MessageError)r).returned);
            }
            else
            {
                var cr = (CommTypes.ReadUINT16Reply)r;
                value = cr.value;
                return cr.success;
            }
        }

        /// <summary>
        /// Reads the value of a SINT16 variable
        /// </summary><param name="name">the name of the variable to be read</param>
        /// <param name="value">value read from variable</param><returns>boolean indicating success/failure of the request</returns>
        public virtual Boolean ReadSINT16(string name, out short value)
        {
            var c = new CommTypes.ReadSINT16();
            c.name = name;
            object r = connection_.Send("ProgramDebug", c, typeof(CommTypes.ReadSINT16Reply));
            if (r is MessageError)
            {
                throw new System.Exception(((MessageError)r).returned);
            }
            else
            {
                var cr = (CommTypes.ReadSINT16Reply)r;
                value = cr.value;
                return cr.success;
            }
        }

        /// <summary>
        /// Reads the value of a UINT32 variable
        /// </summary><param name="name">the name of the variable to be read</param>
        /// <param name="value">value read from variable</param><returns>boolean indicating success/failure of the request</returns>
        public virtual Boolean ReadUINT32(string name, out ulong value)
        {
            // UINT32 is carried as ulong and SINT32 as long, so values outside the 32-bit range
            // pass through the client unchecked and any range rejection happens on the controller.
            var c = new CommTypes.ReadUINT32();
            c.name = name;
            object r = connection_.Send("ProgramDebug", c, typeof(CommTypes.ReadUINT32Reply));
            if (r is MessageError)
            {
                throw new System.Exception(((MessageError)r).returned);
            }
            else
            {
                var cr = (CommTypes.ReadUINT32Reply)r;
                value = cr.value;
                return cr.success;
            }
        }

        /// <summary>
        /// Reads the value of a SINT32 variable
        /// </summary><param name="name">the name of the variable to be read</param>
        /// <param name="value">value read from variable</param><returns>boolean indicating success/failure of the request</returns>
        public virtual Boolean ReadSINT32(string name, out long value)
        {
            var c = new CommTypes.ReadSINT32();
            c.name = name;
            object r = connection_.Send("ProgramDebug", c, typeof(CommTypes.ReadSINT32Reply));
            if (r is MessageError)
            {
                throw new System.Exception(((MessageError)r).returned);
            }
            else
            {
                var cr = (CommTypes.ReadSINT32Reply)r;
                value = cr.value;
                return cr.success;
            }
        }

        /// <summary>
        /// Reads the value of a float variable
        /// </summary><param name="name">the name of the variable to be read</param>
        /// <param name="value">value read from variable</param><returns>boolean indicating success/failure of the request</returns>
        public virtual Boolean ReadFloat(string name, out Single value)
        {
            var c = new CommTypes.ReadFloat();
            c.name = name;
            object r = connection_.Send("ProgramDebug", c, typeof(CommTypes.ReadFloatReply));
            if (r is MessageError)
            {
                throw new System.Exception(((MessageError)r).returned);
            }
            else
            {
                var cr = (CommTypes.ReadFloatReply)r;
                value = cr.value;
                return cr.success;
            }
        }

        /// <summary>
        /// Reads the value of a double variable
        /// </summary><param name="name">the name of the variable to be read</param>
        /// <param name="value">value read from variable</param><returns>boolean indicating success/failure of the request</returns>
        public virtual Boolean ReadDouble(string name, out double value)
        {
            var c = new CommTypes.ReadDouble();
            c.name = name;
            object r = connection_.Send("ProgramDebug", c, typeof(CommTypes.ReadDoubleReply));
            if (r is MessageError)
            {
                throw new System.Exception(((MessageError)r).returned);
            }
            else
            {
                var cr = (CommTypes.ReadDoubleReply)r;
                value = cr.value;
                return cr.success;
            }
        }

        /// <summary>
        /// Reads the value of a string variable
        /// </summary><param name="name">the name of the variable to be read</param>
        /// <param name="value">value read from variable</param><returns>boolean indicating success/failure of the request</returns>
        public virtual Boolean ReadString(string name, out string value)
        {
            // A string reply with no value element leaves value null even when success is true.
            var c = new CommTypes.ReadString();
            c.name = name;
            object r = connection_.Send("ProgramDebug", c, typeof(CommTypes.ReadStringReply));
            if (r is MessageError)
            {
                throw new System.Exception(((MessageError)r).returned);
            }
            else
            {
                var cr = (CommTypes.ReadStringReply)r;
                value = cr.value;
                return cr.success;
            }
        }

        /// <summary>
        /// Writes the value of a bool variable
        /// </summary><param name="name">the name of the variable to be written</param>
        /// <param name="value">value to be written to the variable</param><returns>boolean indicating success/failure of the request</returns>
        public virtual Boolean WriteBool(string name, Boolean value)
        {
            var c = new CommTypes.WriteBool();
            c.name = name;
            // Every write sends both name and value in one message; the method does not unlock
            // writing itself, so UnlockWrite is presumably needed first, and a locked controller
            // is reported only through the success flag.
            c.value = value;
            object r = connection_.Send("ProgramDebug", c, typeof(CommTypes.WriteBoolReply));
            if (r is MessageError)
            {
                throw new System.Exception(((MessageError)r).returned);
            }
            else
            {
                var cr = (CommTypes.WriteBoolReply)r;
                return cr.success;
            }
        }

        /// <summary>
        /// Writes the value of a UINT8 variable
        /// </summary><param name="name">the name of the variable to be written</param>
        /// <param name="value">value to be written to the variable</param><returns>boolean indicating success/failure of the request</returns>
        public virtual Boolean WriteUINT8(string name, char value)
        {
            var c = new CommTypes.WriteUINT8();
            c.name = name;
            // A char here is sent as XmlSerializer encodes it; values that cannot appear in XML
            // text will make serialization fail before anything is sent.
            c.value = value;
            object r = connection_.Send("ProgramDebug", c, typeof(CommTypes.WriteUINT8Reply));
            if (r is MessageError)
            {
                throw new System.Exception(((MessageError)r).returned);
            }
            else
            {
                var cr = (CommTypes.WriteUINT8Reply)r;
                return cr.success;
            }
        }

        /// <summary>
        /// Writes the value of a SINT8 variable
        /// </summary><param name="name">the name of the variable to be written</param>
        /// <param name="value">value to be written to the variable</param><returns>boolean indicating success/failure of the request</returns>
        public virtual Boolean WriteSINT8(string name, char value)
        {
            var c = new CommTypes.WriteSINT8();
            c.name = name;
            c.value = value;
            object r = connection_.Send("ProgramDebug", c, typeof(CommTypes.WriteSINT8Reply));
            if (r is MessageError)
            {
                throw new System.Exception(((MessageError)r).returned);
            }
            else
            {
                var cr = (CommTypes.WriteSINT8Reply)r;
                return cr.success;
            }
        }

        /// <summary>
        /// Writes the value of a UINT16 variable
        /// </summary><param name="name">the name of the variable to be written</param>
        /// <param name="value">value to be written to the variable</param><returns>boolean indicating success/failure of the request</returns>
        public virtual Boolean WriteUINT16(string name, ushort value)
        {
            var c = new CommTypes.WriteUINT16();
            c.name = name;
            c.value = value;
            object r = connection_.Send("ProgramDebug", c, typeof(CommTypes.WriteUINT16Reply));
            if (r is MessageError)
            {
                throw new System.Exception(((MessageError)r).returned);
            }
            else
            {
                var cr = (CommTypes.WriteUINT16Reply)r;
                return cr.success;
            }
        }

        /// <summary>
        /// Writes the value of a SINT16 variable
        /// </summary><param name="name">the name of the variable to be written</param>
        /// <param name="value">value to be written to the variable</param><returns>boolean indicating success/failure of the request</returns>
        public virtual Boolean WriteSINT16(string name, short value)
        {
            var c = new CommTypes.WriteSINT16();
            c.name = name;
            c.value = value;
            object r = connection_.Send("ProgramDebug", c, typeof(CommTypes.WriteSINT16Reply));
            if (r is MessageError)
            {
                throw new System.Exception(((MessageError)r).returned);
            }
            else
            {
                var cr = (CommTypes.WriteSINT16Reply)r;
                return cr.success;
            }
        }

        /// <summary>
        /// Writes the value of a UINT32 variable
        /// </summary><param name="name">the name of the variable to be written</param>
        /// <param name="value">value to be written to the variable</param><returns>boolean indicating success/failure of the request</returns>
        public virtual Boolean WriteUINT32(string name, ulong value)
        {
            var c = new CommTypes.WriteUINT32();
            c.name = name;
            c.value = value;
            object r = connection_.Send("ProgramDebug", c, typeof(CommTypes.WriteUINT32Reply));
            if (r is MessageError)
            {
                throw new System.Exception(((MessageError)r).returned);
            }
            else
            {
                var cr = (CommTypes.WriteUINT32Reply)r;
                return cr.success;
            }
        }

        /// <summary>
        /// Writes the value of a SINT32 variable
        /// </summary><param name="name">the name of the variable to be written</param>
        /// <param name="value">value to be written to the variable</param><returns>boolean indicating success/failure of the request</returns>
        public virtual Boolean WriteSINT32(string name, long value)
        {
            var c = new CommTypes.WriteSINT32();
            c.name = name;
            c.value = value;
            object r = connection_.Send("ProgramDebug", c, typeof(CommTypes.WriteSINT32Reply));
            if (r is MessageError)
            {
                throw new System.Exception(((MessageError)r).returned);
            }
            else
            {
                var cr = (CommTypes.WriteSINT32Reply)r;
                return cr.success;
            }
        }

        /// <summary>
        /// Writes the value of a float variable
        /// </summary><param name="name">the name of the variable to be written</param>
        /// <param name="value">value to be written to the variable</param><returns>boolean indicating success/failure of the request</returns>
        public virtual Boolean WriteFloat(string name, Single value)
        {
            var c = new CommTypes.WriteFloat();
            c.name = name;
            c.value = value;
            object r = connection_.Send("ProgramDebug", c, typeof(CommTypes.WriteFloatReply));
            if (r is MessageError)
            {
                throw new System.Exception(((MessageError)r).returned);
            }
            else
            {
                var cr = (CommTypes.WriteFloatReply)r;
                return cr.success;
            }
        }

        /// <summary>
        /// Writes the value of a double variable
        /// </summary><param name="name">the name of the variable to be written</param>
        /// <param name="value">value to be written to the variable</param><returns>boolean indicating success/failure of the request</returns>
        public virtual Boolean WriteDouble(string name, double value)
        {
            var c = new CommTypes.WriteDouble();
            c.name = name;
            c.value = value;
            object r = connection_.Send("ProgramDebug", c, typeof(CommTypes.WriteDoubleReply));
            if (r is MessageError)
            {
                throw new System.Exception(((MessageError)r).returned);
            }
            else
            {
                var cr = (CommTypes.WriteDoubleReply)r;
                return cr.success;
            }
        }

        /// <summary>
        /// Writes the value of a string variable
        /// </summary><param name="name">the name of the variable to be written</param>
        /// <param name="value">value to be written to the variable</param><returns>boolean indicating success/failure of the request</returns>
        public virtual Boolean WriteString(string name, string value)
        {
            var c = new CommTypes.WriteString();
            c.name = name;
            // A null value omits the element from the message, since XmlSerializer skips null
            // reference fields, so the controller receives a name with no value.
            c.value = value;
            object r = connection_.Send("ProgramDebug", c, typeof(CommTypes.WriteStringReply));
            if (r is MessageError)
            {
                throw new System.Exception(((MessageError)r).returned);
            }
            else
            {
                var cr = (CommTypes.WriteStringReply)r;
                return cr.success;
            }
        }

        /// <summary>
        /// Comm Type
        /// </summary>
        public class CommTypes
        {
            /// <summary>
            /// The XmlRoot and XmlElement names form the wire protocol shared with the controller;
            /// renaming a C# class or field is harmless, but changing any of these strings breaks
            /// matching with the remote side.
            /// </summary>
            [XmlRoot("unlockWrite")]
            public class UnlockWrite
            {
                [XmlElement("key")]
                public string key;
            }

            [XmlRoot("unlockWriteReply")]
            public class UnlockWriteReply
            {
                [XmlElement("unlocked")]
                public bool unlocked;
            }

            [XmlRoot("readBool")]
            public class ReadBool
            {
                [XmlElement("name")]
                public string name;
            }

            [XmlRoot("readBoolReply")]
            public class ReadBoolReply
            {
                [XmlElement("success")]
                public bool success;
                /// <summary>
                /// A reply missing this element deserializes to the default of false, which cannot
                /// be told apart from a real false value.
                /// </summary>
                [XmlElement("value")]
                public bool value;
            }

            [XmlRoot("readUINT8")]
            public class ReadUINT8
            {
                [XmlElement("name")]
                public string name;
            }

            [XmlRoot("readUINT8Reply")]
            public class ReadUINT8Reply
            {
                /// <summary>
                /// Missing success elements deserialize to false, so an incomplete reply reads as a
                /// failed request rather than raising an error.
                /// </summary>
                [XmlElement("success")]
                public bool success;
                /// <summary>
                /// Must keep the same type as the out parameter of ReadUINT8, since the method
                /// assigns it directly.
                /// </summary>
                [XmlElement("value")]
                public char value;
            }

            [XmlRoot("readSINT8")]
            public class ReadSINT8
            {
                [XmlElement("name")]
                public string name;
            }

            [XmlRoot("readSINT8Reply")]
            public class ReadSINT8Reply
            {
                [XmlElement("success")]
                public bool success;
                [XmlElement("value")]
                public char value;
            }

            [XmlRoot("readUINT16")]
            public class ReadUINT16
            {
                [XmlElement("name")]
                public string name;
            }

            [XmlRoot("readUINT16Reply")]
            public class ReadUINT16Reply
            {
                [XmlElement("success")]
                public bool success;
                [XmlElement("value")]
                public ushort value;
            }

            [XmlRoot("readSINT16")]
            public class ReadSINT16
            {
                [XmlElement("name")]
                public string name;
            }

            [XmlRoot("readSINT16Reply")]
            public class ReadSINT16Reply
            {
                [XmlElement("success")]
                public bool success;
                [XmlElement("value")]
                public short value;
            }

            [XmlRoot("readUINT32")]
            public class ReadUINT32
            {
                [XmlElement("name")]
                public string name;
            }

            [XmlRoot("readUINT32Reply")]
            public class ReadUINT32Reply
            {
                [XmlElement("success")]
                public bool success;
                /// <summary>
                /// Kept as ulong to match the out parameter of ReadUINT32; narrowing it here would
                /// make the direct assignment in that method fail to compile.
                /// </summary>
                [XmlElement("value")]
                public ulong value;
            }

            [XmlRoot("readSINT32")]
            public class ReadSINT32
            {
                [XmlElement("name")]
                public string name;
            }

            [XmlRoot("readSINT32Reply")]
            public class ReadSINT32Reply
            {
                [XmlElement("success")]
                public bool success;
                [XmlElement("value")]
                public long value;
            }

            [XmlRoot("readFloat")]
            public class ReadFloat
            {
                [XmlElement("name")]
                public string name;
            }

            [XmlRoot("readFloatReply")]
            public class ReadFloatReply
            {
                [XmlElement("success")]
                public bool success;
                /// <summary>
                /// Single as serialized by XmlSerializer follows its default text form, so both
                /// ends must agree on how NaN and infinities are written.
                /// </summary>
                [XmlElement("value")]
                public Single value;
            }

            [XmlRoot("readDouble")]
            public class ReadDouble
            {
                [XmlElement("name")]
                public string name;
            }

            [XmlRoot("readDoubleReply")]
            public class ReadDoubleReply
            {
                [XmlElement("success")]
                public bool success;
                [XmlElement("value")]
                public double value;
            }

            [XmlRoot("readString")]
            public class ReadString
            {
                [XmlElement("name")]
                public string name;
            }

            [XmlRoot("readStringReply")]
            public class ReadStringReply
            {
                [XmlElement("success")]
                public bool success;
                /// <summary>
                /// Null when the element is absent; this field is passed straight to the caller
                /// without any check.
                /// </summary>
                [XmlElement("value")]
                public string value;
            }

            [XmlRoot("writeBool")]
            public class WriteBool
            {
                [XmlElement("name")]
                public string name;
                [XmlElement("value")]
                public bool value;
            }

            [XmlRoot("writeBoolReply")]
            public class WriteBoolReply
            {
                [XmlElement("success")]
                public bool success;
            }

            [XmlRoot("writeUINT8")]
            public class WriteUINT8
            {
                [XmlElement("name")]
                public string name;
                [XmlElement("value")]
                public char value;
            }

            [XmlRoot("writeUINT8Reply")]
            public class WriteUINT8Reply
            {
                [XmlElement("success")]
                public bool success;
            }

            [XmlRoot("writeSINT8")]
            public class WriteSINT8
            {
                [XmlElement("name")]
                public string name;
                [XmlElement("value")]
                public char value;
            }

            [XmlRoot("writeSINT8Reply")]
            public class WriteSINT8Reply
            {
                [XmlElement("success")]
                public bool success;
            }

            [XmlRoot("writeUINT16")]
            public class WriteUINT16
            {
                [XmlElement("name")]
                public string name;
                [XmlElement("value")]
                public ushort value;
            }

            [XmlRoot("writeUINT16Reply")]
            public class WriteUINT16Reply
            {
                [XmlElement("success")]
                public bool success;
            }

            [XmlRoot("writeSINT16")]
            public class WriteSINT16
            {
                [XmlElement("name")]
                public string name;
                [XmlElement("value")]
                public short value;
            }

            [XmlRoot("writeSINT16Reply")]
            public class WriteSINT16Reply
            {
                [XmlElement("success")]
                public bool success;
            }

            [XmlRoot("writeUINT32")]
            public class WriteUINT32
            {
                [XmlElement("name")]
                public string name;
                [XmlElement("value")]
                public ulong value;
            }

            [XmlRoot("writeUINT32Reply")]
            public class WriteUINT32Reply
            {
                [XmlElement("success")]
                public bool success;
            }

            [XmlRoot("writeSINT32")]
            public class WriteSINT32
            {
                [XmlElement("name")]
                public string name;
                [XmlElement("value")]
                public long value;
            }

            [XmlRoot("writeSINT32Reply")]
            public class WriteSINT32Reply
            {
                [XmlElement("success")]
                public bool success;
            }

            [XmlRoot("writeFloat")]
            public class WriteFloat
            {
                [XmlElement("name")]
                public string name;
                [XmlElement("value")]
                public Single value;
            }

            [XmlRoot("writeFloatReply")]
            public class WriteFloatReply
            {
                [XmlElement("success")]
                public bool success;
            }

            [XmlRoot("writeDouble")]
            public class WriteDouble
            {
                [XmlElement("name")]
                public string name;
                [XmlElement("value")]
                public double value;
            }

            [XmlRoot("writeDoubleReply")]
            public class WriteDoubleReply
            {
                [XmlElement("success")]
                public bool success;
            }

            [XmlRoot("writeString")]
            public class WriteString
            {
                [XmlElement("name")]
                public string name;
                [XmlElement("value")]
                public string value;
            }

            [XmlRoot("writeStringReply")]
            public class WriteStringReply
            {
                [XmlElement("success")]
                public bool success;
            }
        }
    }
}
