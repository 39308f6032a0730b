#:project ComUmeng.csproj
using System;
using Android.Runtime;
using Com.Umeng.Analytics.Process;

var util = new DBFileTraversalUtil();
Console.WriteLine($"DBFileTraversalUtil handle: {util.Handle}");
Console.WriteLine($"GetInstance: {UMProcessDBDatasSender.GetInstance(null)?.ToString() ?? "null"}");
var sender = new Sender();
sender.WorkEvent(null, UMProcessDBDatasSender.UmProcessEventKey);
Console.WriteLine($"SetupReportData: {sender.SetupReportData(0)?.ToString() ?? "null"}");
sender.RemoveCacheData(null);

// Java hands the sender out by getInstance; with no Java, a subclass reaches the binding's wrapper constructor.
class Sender : UMProcessDBDatasSender
{
    public Sender() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer) { }
}
