/*
 * Reports a long load's progress through Serilog. It logs a Start line on construction, counts
 * Sync and New calls made by the caller, and logs a line every ten seconds only when the counters
 * changed. It also logs a line on each Msg phase change and an End line on disposal.
 */
using System;
using System.Timers;

namespace EA.Gen.Hub.Data
{
  internal class LoadTimer : Timer, IDisposable
  {
    private int _sync = 0;
    private int _new = 0;
    private int _lastSync = 0;
    private int _lastNew = 0;
    private string _text = "";
    private string _msg = "";
    private string _source;
    private string _target;

    /// <summary>
    /// The interval is 10000 ms; with AutoReset and Enabled set, the ticks repeat from construction
    /// until disposal.
    /// </summary>
    internal LoadTimer(string name, string source, string target) : base(10000)
    {
      _text = name + " {0} {1} {2} Sync {3} New {4}";
      _msg = "Progress";
      _source = source;
      _target = target;
      Enabled = true;
      AutoReset = true;
      this.Elapsed += LoadTimer_Elapsed;
      Serilog.Log.Information(_text, "Start", _source, _target, _sync, _new);
    }

    public void Sync()
    {
      _sync++;
    }

    public void New()
    {
      _new++;
    }

    public void Msg(string msg)
    {
      _msg = msg;
      Serilog.Log.Information(_text, _msg, _source, _target, _sync, _new);
    }

    /// <summary>
    /// This is an explicit re-implementation, so only a call through IDisposable, as a using block
    /// makes, logs End.
    /// </summary>
    void IDisposable.Dispose()
    {
      Serilog.Log.Information(_text, "End", _source, _target, _sync, _new);
      base.Dispose();
    }

    private void LoadTimer_Elapsed(object sender, ElapsedEventArgs e)
    {
      // Example: counters Sync 5, New 2 at one tick log a line; still 5 and 2 at the next tick
      // stays silent.
      if (_sync != _lastSync || _new != _lastNew)
      {
        Serilog.Log.Information(_text, _msg, _source, _target, _sync, _new);
      }
      _lastNew = _new;
      _lastSync = _sync;
    }
  }
}
