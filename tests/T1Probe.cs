using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class T1Probe : MenuPlay
{
    readonly ITestOutputHelper log;
    public T1Probe(ITestOutputHelper log) { this.log = log; }

    [Fact]
    public void Probe()
    {
        var sw = System.Diagnostics.Stopwatch.StartNew();
        ToMenu();
        log.WriteLine("menu " + sw.ElapsedMilliseconds);
        PlayToResults();
        log.WriteLine("results " + sw.ElapsedMilliseconds + " t=" + Time.time);
        log.WriteLine(Printed());
    }
}
