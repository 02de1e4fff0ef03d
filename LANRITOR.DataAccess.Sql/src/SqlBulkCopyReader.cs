using System;
using System.Data;

namespace LANRITOR.DataAccess.Sql
{
    /// <summary>
    /// The forward-only source SqlBulkCopy.WriteToServer reads from. SqlBulkCopy only calls Read,
    /// FieldCount, GetOrdinal and GetValue, so a subclass supplies those; the rest of IDataReader
    /// is not available.
    /// </summary>
    public abstract class SqlBulkCopyReader : IDataReader
    {
        public abstract bool Read();
        public abstract int GetOrdinal(string name);
        public abstract object GetValue(int i);
        public abstract int FieldCount { get; }

        public virtual bool IsClosed { get { return false; } }
        public virtual int Depth { get { return 0; } }
        public virtual int RecordsAffected { get { return -1; } }
        public virtual void Close() { }
        public virtual void Dispose() { Close(); }
        public virtual bool NextResult() { return false; }
        public virtual bool IsDBNull(int i) { object v = GetValue(i); return v == null || v == DBNull.Value; }
        public virtual object this[int i] { get { return GetValue(i); } }
        public virtual object this[string name] { get { return GetValue(GetOrdinal(name)); } }
        public virtual int GetValues(object[] values)
        {
            int count = Math.Min(values.Length, FieldCount);
            for (int i = 0; i < count; i++)
                values[i] = GetValue(i);
            return count;
        }

        public virtual DataTable GetSchemaTable() { throw new NotSupportedException(); }
        public virtual string GetName(int i) { throw new NotSupportedException(); }
        public virtual string GetDataTypeName(int i) { throw new NotSupportedException(); }
        public virtual Type GetFieldType(int i) { throw new NotSupportedException(); }
        public virtual bool GetBoolean(int i) { return (bool)GetValue(i); }
        public virtual byte GetByte(int i) { return (byte)GetValue(i); }
        public virtual long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length) { throw new NotSupportedException(); }
        public virtual char GetChar(int i) { return (char)GetValue(i); }
        public virtual long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length) { throw new NotSupportedException(); }
        public virtual IDataReader GetData(int i) { throw new NotSupportedException(); }
        public virtual DateTime GetDateTime(int i) { return (DateTime)GetValue(i); }
        public virtual decimal GetDecimal(int i) { return (decimal)GetValue(i); }
        public virtual double GetDouble(int i) { return (double)GetValue(i); }
        public virtual float GetFloat(int i) { return (float)GetValue(i); }
        public virtual Guid GetGuid(int i) { return (Guid)GetValue(i); }
        public virtual short GetInt16(int i) { return (short)GetValue(i); }
        public virtual int GetInt32(int i) { return (int)GetValue(i); }
        public virtual long GetInt64(int i) { return (long)GetValue(i); }
        public virtual string GetString(int i) { return (string)GetValue(i); }
    }
}
