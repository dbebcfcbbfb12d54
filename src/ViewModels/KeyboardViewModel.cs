/*
 * Backs an on-screen keyboard for the current machine. Buttons arrive through
 * KeyBoardButtonCommand and are forwarded to the machine's web API according to the button's type.
 * Caps, Shift, Ctrl and Alt are local toggles that only raise change notifications for bindings.
 * The web client is created once in the constructor and aimed at the IP of the App's
 * CurrentMachine, so that machine must exist before construction. TypeCommand swaps between two
 * layouts and resets the modifiers, and Start and Stop do nothing.
 */
using PrideTro.Controls;
using PrideTro.Models;
using PrideTro.Views;

namespace PrideTro.ViewModels;

internal class KeyboardViewModel : ViewModelBase, IDataCatcher
{
    private string machineName;

    /// <summary>
    /// TypeExecute keeps these two opposite, starting with the first layout shown.
    /// </summary>
    private bool isType1 = true;
    private bool isType2 = false;

    /// <summary>
    /// Caps starts on, and TypeExecute turns it back on.
    /// </summary>
    private bool isCaps = true;
    private bool isShift = false;
    private bool isCtrl = false;
    private bool isAlt = false;

    private INcLinkerWebApi _webApi;

    public KeyboardViewModel()
    {
        // If Application.Current is not an App, or CurrentMachine is null, this throws a
        // NullReferenceException.
        MachineModel machine = (Application.Current as App).CurrentMachine;
        _webApi = NcLinkerWebApiFactory.CreateInstance();
        _webApi.IP = machine.IP;
        this.MachineName = machine.Name;
    }

    /// <summary>
    /// Each read builds a new Command. The setters below notify these command names so bindings
    /// re-read them.
    /// </summary>
    public Command KeyBoardButtonCommand => new Command(KeyBoardButtonExecute);

    public Command CapsCommand => new Command(CapsExecute);

    public Command ShiftCommand => new Command(ShiftExecute);

    public Command CtrlCommand => new Command(CtrlExecute);

    public Command AltCommand => new Command(AltExecute);

    public Command TypeCommand => new Command(TypeExecute);

    public Command EOBCommand => new Command(EOBExecute);

    public Command ShortCutCommand => new Command(ShortCutExecute);

    public Command GobackCommand => new Command(GobackExecute);

    public string MachineName
    {
        get => machineName;
        set
        {
            if (!string.Equals(machineName, value, StringComparison.Ordinal))
            {
                machineName = value;
                OnPropertyChanged(nameof(MachineName));
            }
        } 
    }

    public bool IsType1
    {
        get => isType1;
        set
        {
            if (isType1 != value)
            {
                isType1 = value;
                OnPropertyChanged(nameof(TypeCommand));
                OnPropertyChanged(nameof(IsType1));
            }
        }
    }

    public bool IsType2
    {
        get => isType2;
        set
        {
            if (isType2 != value)
            {
                isType2 = value;
                OnPropertyChanged(nameof(IsType2));
            }
        }
    }

    public bool IsCaps
    {
        get => isCaps;
        set
        {
            if (isCaps != value)
            {
                isCaps = value;
                OnPropertyChanged(nameof(CapsCommand));
                OnPropertyChanged(nameof(IsCaps));
            }
        }
    }

    public bool IsShift
    {
        get => isShift;
        set
        {
            if (isShift != value)
            {
                isShift = value;
                OnPropertyChanged(nameof(ShiftCommand));
                OnPropertyChanged(nameof(IsShift));
            }
        }
    }

    public bool IsCtrl
    {
        get => isCtrl;
        set
        {
            if (isCtrl != value)
            {
                isCtrl = value;
                OnPropertyChanged(nameof(CtrlCommand));
                OnPropertyChanged(nameof(IsCtrl));
            }
        }
    }

    public bool IsAlt
    {
        get => isAlt;
        set
        {
            if (isAlt != value)
            {
                isAlt = value;
                OnPropertyChanged(nameof(AltCommand));
                OnPropertyChanged(nameof(IsAlt));
            }
        }
    }

    public void Start()
    {
        
    }

    public void Stop()
    {

    }

    /// <summary>
    /// The parameter must be a KeyBoardButton, or ButtonType throws on null. Button types not
    /// listed in the switch send nothing.
    /// </summary>
    private async void KeyBoardButtonExecute(object parameter)
    {

        var keyBoardButton = parameter as KeyBoardButton;
        switch (keyBoardButton.ButtonType)
        {
            case KeyButtonTypes.Symbol:
                {
                    // These three characters go through SendShortCutKey with comma-separated codes
                    // instead of SendSymbolKey.
                    if (keyBoardButton.Text == "#")
                    {
                        await _webApi.SendShortCutKey("16,51");
                    }
                    else if (keyBoardButton.Text == "+")
                    {
                        await _webApi.SendShortCutKey("16,187");
                    }
                    else if (keyBoardButton.Text == "&")
                    {
                        await _webApi.SendShortCutKey("16,55");
                    }
                    else
                    {
                        await _webApi.SendSymbolKey(keyBoardButton.Text);
                    }
                }
                break;
            case KeyButtonTypes.Alphabet:
                {
                    await _webApi.SendAlphabetKey(keyBoardButton.Text);
                }
                break;
            case KeyButtonTypes.Control:
                {
                    // The button's Keycode is sent as its integer value.
                    await _webApi.SendControlKey((int)keyBoardButton.Keycode);
                }
                break;
        }
    }

    /// <summary>
    /// The modifier toggles only change local state, and nothing in this class sends them to the
    /// machine.
    /// </summary>
    private void CapsExecute()
    {
        IsCaps = !IsCaps;
    }

    private void ShiftExecute()
    {
        IsShift = !IsShift;
    }

    private void CtrlExecute()
    {
        IsCtrl = !IsCtrl;
    }

    private void AltExecute()
    {
        IsAlt = !IsAlt;
    }

    /// <summary>
    /// For example, with the first layout and Shift on, this leaves Caps on, Shift off and the
    /// second layout shown.
    /// </summary>
    private void TypeExecute()
    {
        IsCaps = true;
        IsShift = IsCtrl = IsAlt = false;
        if (IsType1)
        {
            // IsType1 is cleared before IsType2 is set, so observers briefly see both layouts off.
            IsType1 = false;
            IsType2 = true;
        }
        else
        {
            IsType1 = true;
            IsType2 = false;
        }
    }

    /// <summary>
    /// End-of-block is sent as a ";" symbol key.
    /// </summary>
    private async void EOBExecute()
    {
        await _webApi.SendSymbolKey(";");
    }

    private async void ShortCutExecute(object keyData)
    {
        // The command parameter is turned into text with ToString, so a null parameter throws.
        await _webApi.SendShortCutKey(keyData.ToString());
    }

    private async void GobackExecute()
    {
        // The "//" prefix makes this an absolute Shell route, which replaces the navigation stack
        // with HomePage.
        await Shell.Current.GoToAsync("//HomePage");
    }
}
