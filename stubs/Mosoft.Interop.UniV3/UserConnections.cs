// Stand-in for the host's interop library, which can't be had here: it keeps the session that the
// host hands over and opens the company database on that session's connection string.
using System.Data.Common;
using System.Data.SqlClient;

namespace Mosoft.Interop.UniV3.UserConnections
{
    public interface IUniClientConnection
    {
        dynamic US { get; }

        DbConnection CreateDbConnection();
    }

    public static class ConnectionHelper
    {
        public static IUniClientConnection CreateUniClientConnectionFromUS(dynamic us)
        {
            return new UniClientConnection(us);
        }

        private class UniClientConnection : IUniClientConnection
        {
            public UniClientConnection(object us)
            {
                US = us;
            }

            public dynamic US { get; }

            public DbConnection CreateDbConnection()
            {
                return new SqlConnection(US.ConnectionString);
            }
        }
    }
}
