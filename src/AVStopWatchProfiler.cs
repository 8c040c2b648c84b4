/*
 * Measures wall-clock time from construction until Stop and writes the elapsed milliseconds to the
 * Unity log under the given label.
 */
using System.Diagnostics;

using Debug = UnityEngine.Debug;

public class AVStopWatchProfiler 
{
  string m_Name;
  Stopwatch m_StopWatch = new Stopwatch();

  public AVStopWatchProfiler(string name)
  {
    m_Name = name;
    m_StopWatch.Start();
  }
  
  public void Stop()
  {
    m_StopWatch.Stop();

    Debug.Log("Profiler Stopping [" + m_Name + "]: " + (float)m_StopWatch.Elapsed.TotalMilliseconds + " ms");
  }
}
