/*
 * Drives machine registration. Shell query parameters fill the name, match code and IP. Confirming
 * either enters a local test mode, or decodes the match code into an IPv4 and a hardware address
 * and asks the web service at that IP to register this phone. On acceptance the machine is saved
 * and the page returns home. IsAuthenticating, IsChecked and IsIncorrect carry progress to the
 * view.
 */
using System;
using System.Windows.Input;
using PrideTro.Models;

namespace PrideTro.MachineRegistration;

/// <summary>
/// Shell copies each query key into the property of the same name; Register has only a setter, so
/// it acts as an instruction rather than stored state.
/// </summary>
[QueryProperty("IP", "IP")]
[QueryProperty("MachineName", "MachineName")]
[QueryProperty("Register", "Register")]
[QueryProperty("MatchCode", "MatchCode")]

internal class MachineRegistrationViewModel : ViewModelBase
{
    private string machineName;
    private string matchCode;
    private string ip;
    private bool isAuthenticating;
    private bool ischecked;
    private bool isinCorrect;

    /// <summary>
    /// One client per view model; its IP is overwritten from the decoded match code before each
    /// registration call.
    /// </summary>
    private INcLinkerWebApi webApi = NcLinkerWebApiFactory.CreateInstance();

    public MachineRegistrationViewModel() 
    {
        Language = new MachineRegistrationLanguageModel();

        EditConfirmCommand = new Command(EditConfirmExecute, CanEditConfirmExecute);
        EditCancelCommand = new Command(EditCancelExecute);
        OpenScanCommand = new Command(OpenScanExecute);
        // Makes the scan view a child route of this page, which OpenScanExecute reaches with a
        // relative route.
        Routing.RegisterRoute("MachineRegistrationPage/scan", typeof(Scan.ScanView));
    }

    public string Register { set
        {
            // Values that don't parse as a RegisterMode are ignored; Add clears IP and
            // MachineName, and Modify keeps their current values.
            if (Enum.TryParse(value, out RegisterMode m))
            {
                switch (m)
                {
                    case RegisterMode.Add:
                        IP = string.Empty;
                        MachineName = string.Empty;
                        break;
                    case RegisterMode.Modify:
                        break;
                    default:
                        break;
                }
            }
        } }

    public string MachineName
    {
        get => machineName;
        set
        {
            // Unchanged values are skipped; otherwise the confirm command is re-evaluated so the
            // button follows the input.
            if (string.Equals(machineName, value))
                return;

            SetProperty(ref machineName, value);
            ((Command)EditConfirmCommand).ChangeCanExecute();
        }
    }

    public string MatchCode
    {
        get => matchCode;
        set
        {
            if (string.Equals(matchCode, value))
                return;

            SetProperty(ref matchCode, value);
            ((Command)EditConfirmCommand).ChangeCanExecute();
        }
    }

    public string IP
    {
        get => ip;
        set 
        {
            if (string.Equals(ip, value))
                return;
            SetProperty(ref ip, value);
            ((Command)EditConfirmCommand).ChangeCanExecute();
        }
    }

    public bool IsAuthenticating { get => isAuthenticating; set { if (isAuthenticating == value) return; isAuthenticating = value; OnPropertyChanged(); } }

    public bool IsChecked { get => ischecked; set {if(ischecked==value) return;ischecked = value; OnPropertyChanged(); } }

    public bool IsIncorrect { get => isinCorrect; set { if(isinCorrect == value) return;isinCorrect = value;OnPropertyChanged(); }}

    public ICommand EditConfirmCommand { get; }

    public ICommand EditCancelCommand { get; }

    public ICommand OpenScanCommand { get; }

    bool Decode(string matchCode,out string ip,out string mac)
    {
        ip = string.Empty;
        mac = string.Empty;

        try
        {
            // Base64で文字列に変換
            // The code is sent without Base64 padding. For example, 14 characters plus "==" decode
            // to 10 bytes: 4 for the IPv4 address and 6 for the hardware address.
            byte[] buff = System.Convert.FromBase64String(matchCode + "==");

            // バイト型配列からTCP/IPの情報、MACアドレスを取得
            ip = $"{buff[0]}.{buff[1]}.{buff[2]}.{buff[3]}";
            // Bytes print as uppercase hex without zero padding, so a byte of 10 becomes "A", not
            // "0A"; any bytes after the tenth are ignored.
            mac = $"{buff[4]:X}:{buff[5]:X}:{buff[6]:X}:{buff[7]:X}:{buff[8]:X}:{buff[9]:X}";
        }
        catch
        {
            // Invalid Base64 or fewer than ten bytes lands here; with four to nine bytes ip is
            // already filled, so use the out values only when true is returned.
            return false;
        }

        return true;
    }

    async void EditConfirmExecute()
    {
        IsAuthenticating = true;
        IsIncorrect = false;

        string matchCode = MatchCode;

        // Test機への対応
        if (MachineName.ToLower() == "testmode" && matchCode.ToLower() == "testmode")
        {
            // NC-Linkerに接続しない
            App.TestMode = true;
            var model = new MachineModel()
            {
                Name = "Test",
                IP = "0",
            };
            App app = (App)Application.Current;
            app.CurrentMachine = model;
            IsAuthenticating = false;
            IsChecked = false;
            await Shell.Current.GoToAsync($"//HomePage");
            return;
        }

        //①リクエスト内容の取得
        if (Decode(matchCode, out string ip, out string macAddress) )
        {
            webApi.IP = ip;

            //②スマホ台数確認、台数登録
            var result = await webApi.AddPhone(DeviceInfo.Name, DeviceInfo.Model);
            // A true Values means the phone was accepted; any other reply falls through to the
            // incorrect state.
            if (result.Values)
            {
                //③顧客承認
                IsAuthenticating = false;

                // The spinner clears first and the checked state appears one second later, so the
                // two are never shown together.
                await Task.Delay(1000);

                IsChecked = true;

                var machine = new MachineModel
                {
                    IP = ip,
                    Name = MachineName,
                    MacAddress = macAddress,
                };

                // The record is saved before the page is left. After a further second on the home
                // page, UpdateMachineList carries the new machine to its subscribers.
                await App.Database.SaveMachineAsync(machine);
                await Shell.Current.GoToAsync($"//HomePage");
                await Task.Delay(1000);

                MessagingCenter.Send(this, "UpdateMachineList", machine);

                IsChecked = false;

                return;
            }
        }
        // Reached when the code fails to decode or the service refuses the phone.
        IsIncorrect = true;

        IsAuthenticating = false;
    }

    bool CanEditConfirmExecute()
    {
        return !string.IsNullOrEmpty(MachineName) && !string.IsNullOrEmpty(MatchCode);
    }

    async void EditCancelExecute()
    {
        // データベースに保存されているマシンの台数が1台未満でページを戻るを選択すると
        // MachineListのItemSourceが空の状態でMachineListPageに遷移してしまいアプリの処理が止まるバグが存在する対策
        if (App.Database.GetMachinesAsync().Result.Count == 0)
        {
            await Shell.Current.GoToAsync("//LoadingPage");
        }
        else
        {
            await Shell.Current.GoToAsync("//HomePage");
        }
    }

    async void OpenScanExecute()
    {
        // If the permission request returns false, nothing happens.
        if (await BarcodeScanning.Methods.AskForRequiredPermissionAsync())
        {
            // Passes the current entries along so the scan page can hand them back with the
            // scanned code; as escaped parameters, because Shell decodes each value it hands on ("+"
            // would become a space).
            await Shell.Current.GoToAsync("/scan", new Dictionary<string, object>
            {
                ["MatchCode"] = Uri.EscapeDataString(MatchCode ?? string.Empty),
                ["MachineName"] = Uri.EscapeDataString(MachineName ?? string.Empty),
            });
        }
    }
}
