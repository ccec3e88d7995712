using System.Configuration;
using System.Data.SQLite;
using System.IO;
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
      File.Delete(builder.DataSource);
      using (var connection = new SQLiteConnection(builder.ConnectionString))
      {
        connection.Open();
        using (var command = connection.CreateCommand())
        {
          command.CommandText = File.ReadAllText(Path.Combine(Path.GetDirectoryName(typeof(Repository).Assembly.Location), "repository.sql"));
          command.ExecuteNonQuery();
        }
      }
    }
  }
}
