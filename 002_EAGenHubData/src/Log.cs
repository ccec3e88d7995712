/*
 * Wraps Serilog error logging: each public overload logs the exception with its template and
 * arguments. The private Error then adds a line per entry of DataException data and, for entity
 * validation failures, one line per failed property.
 */
using System;
using System.Data.Entity.Validation;
using Entities = System.Data.Entity;
using System.Collections;
using System.Data;

namespace EA.Gen.Hub.Data
{
  public static class Log
  {

    /// <summary>
    /// Inner exceptions are not inspected; any other exception type gets only the caller's line.
    /// </summary>
    private static void Error(Exception exception)
    {
      // This test must stay before the DataException branch, because DbEntityValidationException
      // derives from DataException and would otherwise take the shorter branch.
      if (exception is DbEntityValidationException)
      {
        DbEntityValidationException e = exception as DbEntityValidationException;

        foreach (DictionaryEntry de in e.Data)
        {
          Serilog.Log.Error(e, "Error Entity field {0} : {1}", de.Key, de.Value);
        }

        foreach (DbEntityValidationResult ve in e.EntityValidationErrors)
        {
          // The entity type name and tracking state identify which row failed.
          string entityName = ve.Entry.Entity.GetType().Name;
          Entities.EntityState state = ve.Entry.State;

          foreach (DbValidationError error in ve.ValidationErrors)
          {
            string property = error.PropertyName;
            string message = error.ErrorMessage;
            // Reads the entry's current value for the failing property, so the log shows the value
            // that broke validation.
            object value = ve.Entry.CurrentValues.GetValue<object>(error.PropertyName);

            Serilog.Log.Error("Error Entity {0} state {1} property {2} error {3} with value {4}", entityName, state, property, message, value);
          }
        }
      }
      else if (exception is DataException)
      {
        DataException e = exception as DataException;

        foreach (DictionaryEntry de in e.Data)
        {
          Serilog.Log.Error(e, "Error Entity field {0} : {1}", de.Key, de.Value);
        }
      }
    }
    public static void Error(Exception exception, string messageTemplate)
    {
      Serilog.Log.Error(exception, messageTemplate);
      Error(exception);
    }

    public static void Error<T>(Exception exception, string messageTemplate, T propertyValue)
    {
      Serilog.Log.Error(exception, messageTemplate, propertyValue);
      Error(exception);
    }

    public static void Error<T0, T1>(Exception exception, string messageTemplate, T0 propertyValue0, T1 propertyValue1)
    {
      Serilog.Log.Error(exception, messageTemplate, propertyValue0, propertyValue1);
      Error(exception);
    }
    public static void Error<T0, T1, T2>(Exception exception, string messageTemplate, T0 propertyValue0, T1 propertyValue1, T2 propertyValue2)
    {
      Serilog.Log.Error(exception, messageTemplate, propertyValue0, propertyValue1, propertyValue2);
      Error(exception);
    }
  }

}
