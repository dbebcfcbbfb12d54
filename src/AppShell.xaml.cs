using System.Collections.ObjectModel;
using System.Timers;
using PrideTro.ALR;
using PrideTro.Controls;
using PrideTro.Data.Entity.Connection;
using PrideTro.Data.Entity.Helper;
using PrideTro.Languages;
using PrideTro.MachineRegistration;
using PrideTro.Monitor;
using PrideTro.Setting.Login.Pages;
using PrideTro.ViewModels.Setting;
using PrideTro.WeldingRecord;
#if ANDROID
using Android.Content;
using PrideTro.Hardware;
#endif

namespace PrideTro;

public partial class AppShell
{
    public AppShell(IAlarmManager alarmManager)
    {
        InitializeComponent();
    }

    private async void OnItemSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        var selectMachineRecords=BindingContext as ObservableCollection<MachineRecord>;
        foreach (var item in selectMachineRecords!)
        {
            item.IsSelected = false;
        }
        var selectedMachine =e.CurrentSelection[0] as MachineRecord;
        selectedMachine!.IsSelected = true;
    }
    private void TapGestureRecognizer_OnTapped(object? sender, TappedEventArgs e)
    {
        var machine = e.Parameter as MachineRecord;
        if (!AppShellViewModel.CurrentRecordConfig.ContainsKey(machine!))
        {
            var recordConfig = new MachineRecordConfig { IsUseRealData = false };
            AppShellViewModel.CurrentRecordConfig.Add(machine, recordConfig);
        }
        AppShellViewModel.CurrentRecordConfig[machine]=AppShellViewModel.CurrentRecordConfig[machine]with { IsUseRealData =!AppShellViewModel.CurrentRecordConfig[machine].IsUseRealData };
    }
}
