/*
 * Exposes the report settings of App.Config to binding, reading and writing straight through to
 * the config object and raising PropertyChanged only when a value differs. The two periods are
 * stored as TimeSpan but shown as DateTime: the getter adds the span to today's midnight, so 2:30
 * shows as today at 02:30, and the setter keeps only the time of day.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System;

namespace GarleVan.Settings.ViewModels;

internal class ReportConfigVm : ObservableObject
{
    public ReportConfigVm()
    {
    }

    public string? Url
    {
        get => App.Config.Report.Url;
        set => SetProperty(App.Config.Report.Url, value, x => App.Config.Report.Url = x);
    }

    public DateTime ReportPeriod
    {
        get => DateTime.Now.Date.Add(App.Config.Report.ReportPeriod);
        set => SetProperty(App.Config.Report.ReportPeriod, value.TimeOfDay, x => App.Config.Report.ReportPeriod = x);
    }

    public DateTime AlivePeriod
    {
        get => DateTime.Now.Date.Add(App.Config.Report.AlivePeriod);
        set => SetProperty(App.Config.Report.AlivePeriod, value.TimeOfDay, x => App.Config.Report.AlivePeriod = x);
    }

    public string? LogServer
    {
        get => App.Config.Report.LogServer;
        set => SetProperty(App.Config.Report.LogServer, value, x => App.Config.Report.LogServer = x);
    }
}
