using System;
using System.Configuration;
using System.Data.SQLite;
using System.IO;
using System.Text;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EA.Gen.Hub.Tests
{
  /// <summary>
  /// Makes an empty repository file, from the shipped schema, for a connection named in App.config.
  /// </summary>
  static class Repository
  {
    public static void Create(string name)
    {
      var builder = new SQLiteConnectionStringBuilder(ConfigurationManager.ConnectionStrings[name].ConnectionString);
      Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(builder.DataSource)));
      // Copies that an earlier test left running in the background finish first: the file must
      // have been quiet for half a second.
      for (int i = 0; i < 100 && File.Exists(builder.DataSource) && File.GetLastWriteTimeUtc(builder.DataSource) > DateTime.UtcNow.AddMilliseconds(-500); i++)
        Thread.Sleep(100);
      using (var connection = new SQLiteConnection(builder.ConnectionString))
      {
        connection.Open();
        // The file is emptied in place: copies still running in the background may hold it open.
        var drop = new StringBuilder();
        using (var command = new SQLiteCommand("SELECT name FROM sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite_%'", connection))
        using (var reader = command.ExecuteReader())
          while (reader.Read())
            drop.Append("DROP TABLE ").Append(reader.GetString(0)).Append(";");
        var schema = File.ReadAllText(Path.Combine(Path.GetDirectoryName(typeof(Repository).Assembly.Location), "repository.sql"));
        using (var command = new SQLiteCommand(drop + schema, connection))
          command.ExecuteNonQuery();
      }
    }
  }
}
