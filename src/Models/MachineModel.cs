/*
 * A bindable machine record that the SQLite library also stores as a row. Each setter ignores an
 * unchanged value and otherwise raises a change notification.
 */
using SQLite;

namespace PrideTro.Models;

public class MachineModel : PropertyChangeBase
{
    private int no;

    /// <summary>
    /// String fields start empty rather than null, so unset values read as "".
    /// </summary>
    private string ip= string.Empty;

    private string name= string.Empty;

    private string macAddress= string.Empty;

    private bool isOpen;

    private int light;

    private string cycTime = string.Empty;

    public int No
    { get => no;
        set { if (no == value) return; no = value; OnPropertyChanged(); }
    }

    public string IP
    { get => ip;
      set { if (string.Equals(ip, value)) return; ip = value; OnPropertyChanged(); }
    }

    public string Name
    { get => name;
      set { if (string.Equals(name, value)) return; name = value; OnPropertyChanged(); }
    }

    /// <summary>
    /// MacAddress is the row key, so records are told apart by the hardware address decoded from
    /// the match code, not by No or Name.
    /// </summary>
    [PrimaryKey]
    public string MacAddress
    {  get => macAddress;
       set { if (string.Equals(macAddress, value)) return;macAddress = value; OnPropertyChanged(); }
    }

    public bool IsOpen
    { get => isOpen;
      set {if(isOpen==value) return;isOpen = value; OnPropertyChanged(); }
    }

    public int Light
    { get =>light;
      set {if(light==value) return;light = value; OnPropertyChanged(); }
    }

    public string CYCTime
    {
        get => cycTime;
        set { if (string.Equals(cycTime, value)) return;cycTime = value; OnPropertyChanged(); }
    }
}
