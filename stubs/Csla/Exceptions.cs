// Stand-in for CSLA .NET, written from how src/ calls it.
using System;
using System.Data;

namespace Csla
{
    /// <summary>
    /// Raised when a row cannot be read into a business object.
    /// </summary>
    [Serializable()]
    public class DataReaderException : Exception
    {
        public DataReaderException(Exception innerException)
            : base("Erro ao ler os dados: " + innerException.Message, innerException)
        {
        }
    }

    /// <summary>
    /// Raised when the connection to the database cannot be opened.
    /// </summary>
    [Serializable()]
    public class DatabaseConnectionException : Exception
    {
        public DatabaseConnectionException(IDbConnection connection, Exception innerException)
            : base("Não foi possível conectar ao banco de dados " + connection.Database + ": " + innerException.Message, innerException)
        {
        }
    }

    /// <summary>
    /// Raised when the database refuses a change by one of its rules; the message says which.
    /// </summary>
    [Serializable()]
    public class DatabaseValidationException : Exception
    {
        public DatabaseValidationException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Raised when the row asked for is not in the database.
    /// </summary>
    [Serializable()]
    public class RowNotFoundException : Exception
    {
        public RowNotFoundException()
            : base("O registro não foi encontrado.")
        {
        }
    }
}
