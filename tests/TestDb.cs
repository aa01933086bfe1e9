using System;
using System.IO;
using FirebirdSql.Data.FirebirdClient;
using FirebirdSql.Data.Isql;
using NUnit.Framework;

namespace MisaLix.Tests
{
    // A fresh catalogue database made from the shipped script, in this process: a child isql-fb
    // would wait forever for the engine lock this process holds once it has opened a database.
    static class TestDb
    {
        public static string Create(string dir)
        {
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, "misalix.db");
            string cs = "ServerType=1;User=SYSDBA;Password=masterkey;Charset=NONE;Pooling=false;Database=" + path;
            FbConnection.CreateDatabase(cs, 8192, true, true);
            var script = new FbScript(File.ReadAllText(Path.Combine(TestContext.CurrentContext.TestDirectory, "misalix.sql")));
            script.Parse();
            using (var c = new FbConnection(cs))
            {
                var batch = new FbBatchExecution(c);
                batch.AppendSqlStatements(script);
                batch.Execute();
            }
            return path;
        }
    }
}
