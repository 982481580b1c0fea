using System.Collections.Generic;
using System.Data;

namespace FXC3.DL.DC
{
    /// <summary>A named input value of a SQL command (@name in the text).</summary>
    public class InputDataParameter
    {
        public InputDataParameter(string name, object value, DbType dbType)
        {
            Name = name;
            Value = value;
            DbType = dbType;
        }

        public string Name { get; private set; }
        public object Value { get; private set; }
        public DbType DbType { get; private set; }
    }

    public class DataParameterCollection : List<InputDataParameter>
    {
    }
}
