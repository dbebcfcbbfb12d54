// Phone stand-in: does for the app what Android does and no more. It gives the app a UI thread,
// the device's name and model, named font sizes, alerts and an animation clock, starts the app as
// MainApplication would, and lets a person (or a test) read the current page as text and act on
// it with the commands in Execute.
using System.Collections;
using System.Reflection;
using System.Text;
using Microsoft.Maui.Animations;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Platform;
using PrideTro;

namespace Host;

public sealed class Phone
{
    private static readonly HostDispatcher dispatcher = new();
    private static bool prepared;

    private readonly List<Element> shown = new();
    private readonly HashSet<Element> walked = new();
    private readonly Dictionary<object, View> realized = new(ReferenceEqualityComparer.Instance);
    private readonly List<AlertArguments> alerts = new();

    private Phone()
    {
    }

    public HostDispatcher Dispatcher => dispatcher;

    public Window Window { get; private set; }

    public Shell Shell => (Shell)Window.Page;

    public Page CurrentPage => Invoke(() => Shell.CurrentPage);

    /// <summary>
    /// Set when the app asks the phone to close it (the Android head's FinishAffinity).
    /// </summary>
    public bool Finished { get; private set; }

    /// <summary>
    /// Starts the app as the phone does: the app's MauiProgram, then its window with the Shell.
    /// </summary>
    public static Phone Start()
    {
        Prepare();
        var phone = new Phone();
        dispatcher.Invoke(() =>
        {
            var mauiApp = MauiProgram.CreateMauiApp();
            var context = new MauiContext(new PhoneServices(mauiApp.Services, phone));
            var app = mauiApp.Services.GetRequiredService<IApplication>();
            phone.Window = (Window)app.CreateWindow(new ActivationState(context));
            foreach (var element in new IElement[] { app, phone.Window })
            {
                try
                {
                    element.ToHandler(context);
                }
                catch (NotImplementedException)
                {
                    // No platform view here; the handler keeps the context all the same.
                }
            }
            var alertManager = typeof(Window).GetProperty("AlertManager", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(phone.Window);
            alertManager.GetType().GetMethod("Subscribe").Invoke(alertManager, null);
            MessagingCenter.Subscribe<HomePage>(phone, "FinishAffinity", sender => phone.Finished = true);
            phone.Window.Page.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(Shell.CurrentItem)) phone.ShowCurrentContent();
            };
            phone.ShowCurrentContent();
            ((IPageController)phone.Window.Page).SendAppearing();
        });
        phone.Settle();
        return phone;
    }

    /// <summary>
    /// The platform's Shell view makes the page of the content that it shows.
    /// </summary>
    private void ShowCurrentContent()
    {
        if (Shell.CurrentItem?.CurrentItem?.CurrentItem is IShellContentController content)
        {
            PlatformShows(content.GetOrCreateContent());
        }
    }

    /// <summary>
    /// Marks a page as having its platform view, so that what waits for one (alerts) goes ahead.
    /// </summary>
    private static void PlatformShows(Page page) =>
        typeof(VisualElement).GetProperty("IsPlatformEnabled", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(page, true);

    private static void Prepare()
    {
        if (prepared) return;
        prepared = true;
        DispatcherProvider.SetCurrent(dispatcher);
        DependencyService.RegisterSingleton<IFontNamedSizeService>(new FontSizes());
        typeof(DeviceInfo).GetMethod("SetCurrent", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { new PhoneDeviceInfo() });
        typeof(MediaPicker).GetMethod("SetDefault", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { DispatchProxy.Create<IMediaPicker, PhotoPicker>() });
    }

    public T Invoke<T>(Func<T> function) => dispatcher.Invoke(function);

    public void Invoke(Action action) => dispatcher.Invoke(action);

    /// <summary>
    /// Lets the app's pending work run (requests, awaited continuations).
    /// </summary>
    public void Settle(double seconds = 0.4) => Thread.Sleep(TimeSpan.FromSeconds(seconds));

    /// <summary>
    /// Waits until the condition holds on the UI thread, or the time runs out; returns whether it held.
    /// </summary>
    public bool WaitFor(Func<bool> condition, double seconds = 10)
    {
        var end = DateTime.UtcNow.AddSeconds(seconds);
        while (DateTime.UtcNow < end)
        {
            if (Invoke(condition)) return true;
            Thread.Sleep(100);
        }
        return false;
    }

    /// <summary>
    /// The screen as text: the page's title, then each visible element, numbered.
    /// </summary>
    public string Screen() => Invoke(() =>
    {
        shown.Clear();
        walked.Clear();
        var text = new StringBuilder();
        var page = Shell.CurrentPage;
        text.AppendLine($"== {page?.Title} ({page?.GetType().Name}) ==");
        lock (alerts)
        {
            foreach (var alert in alerts)
            {
                text.AppendLine($"ALERT {alert.Title}: {alert.Message}  [{alert.Accept}] [{alert.Cancel}]");
            }
        }
        if (Shell.FlyoutIsPresented)
        {
            text.AppendLine("-- flyout --");
            Walk(Shell.FlyoutHeader as Element, text);
            Walk(Shell.FlyoutFooter as Element, text);
            text.AppendLine("-- page --");
        }
        Walk(page, text);
        return text.ToString();
    });

    private void Walk(Element element, StringBuilder text)
    {
        if (element == null || element is VisualElement { IsVisible: false } || !walked.Add(element)) return;
        var line = Describe(element);
        if (line != null)
        {
            shown.Add(element);
            text.AppendLine($"{shown.Count}. {line}");
        }
        if (element is CarouselView carousel)
        {
            // The platform's carousel shows its first item until it is swiped, and again when its
            // items no longer hold the one it showed.
            var all = carousel.ItemsSource?.Cast<object>().ToList() ?? new();
            if (!all.Contains(carousel.CurrentItem)) carousel.CurrentItem = all.FirstOrDefault();
        }
        if (element is ItemsView items)
        {
            foreach (var item in Items(items)) Walk(item, text);
            return;
        }
        foreach (var child in ((IVisualTreeElement)element).GetVisualChildren().OfType<Element>())
        {
            Walk(child, text);
        }
    }

    private static string Describe(Element element) => element switch
    {
        Button b => $"[{b.Text}]{(b.IsEnabled ? "" : " (disabled)")}",
        SearchBar s => $"Search: {s.Text} ({s.Placeholder})",
        Entry e => $"Entry: {e.Text} ({e.Placeholder})",
        Editor e => $"Editor: {e.Text}",
        Picker p => $"Picker {p.Title}: {(p.SelectedIndex >= 0 && p.SelectedIndex < p.Items.Count ? p.Items[p.SelectedIndex] : "")} ({p.SelectedIndex} of {p.Items.Count})",
        DatePicker d => $"Date: {d.Date:yyyy-MM-dd}",
        CheckBox c => $"Check: {(c.IsChecked ? "x" : " ")}",
        Switch s => $"Switch: {(s.IsToggled ? "on" : "off")}",
        Label l when !string.IsNullOrEmpty(l.Text) || l.FormattedText != null => l.Text ?? l.FormattedText.ToString(),
        Image i when i.Source != null => $"Image {SourceName(i.Source)}{(i.Opacity < 0.5 ? " (dim)" : "")}",
        Microcharts.ChartView c when c.Chart != null => $"Chart: {c.Chart}",
        ItemsView items => $"List of {items.ItemsSource?.Cast<object>().Count() ?? 0}",
        _ => null,
    };

    private static string SourceName(ImageSource source) => source switch
    {
        FileImageSource f => f.File,
        UriImageSource u => u.Uri?.ToString(),
        FontImageSource f => $"glyph {(int)f.Glyph[0]:x}",
        _ => source.GetType().Name,
    };

    /// <summary>
    /// An items view makes no item views without a platform: the phone makes them from the
    /// item template, once per item, as the platform's list does.
    /// </summary>
    private IEnumerable<Element> Items(ItemsView items)
    {
        if (items.ItemsSource == null) yield break;
        foreach (var item in items.ItemsSource.Cast<object>().ToList())
        {
            if (!realized.TryGetValue(item, out var view))
            {
                var template = items.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, items) : items.ItemTemplate;
                view = template?.CreateContent() as View ?? new Label { Text = item?.ToString() };
                view.BindingContext = item;
                view.Parent = items;
                realized[item] = view;
            }
            yield return view;
        }
    }

    /// <summary>
    /// Finds an element of the last screen by its number or its shown text.
    /// </summary>
    private Element Find(string what)
    {
        if (int.TryParse(what, out var number) && number >= 1 && number <= shown.Count) return shown[number - 1];
        return shown.FirstOrDefault(e => string.Equals(Describe(e).Trim('[', ']'), what, StringComparison.OrdinalIgnoreCase))
            ?? shown.FirstOrDefault(e => Describe(e).Contains(what, StringComparison.OrdinalIgnoreCase))
            ?? throw new ArgumentException($"nothing shown is '{what}'");
    }

    /// <summary>
    /// Does what a finger does on the element: a button is clicked; anything else runs the tap
    /// gesture or swipe item around it, or selects the list item it belongs to.
    /// </summary>
    public void Tap(Element element)
    {
        switch (element)
        {
            case Button button:
                ((IButtonController)button).SendClicked();
                if (button.Command != null) return;
                break;
            case CheckBox check:
                check.IsChecked = !check.IsChecked;
                return;
            case Switch toggle:
                toggle.IsToggled = !toggle.IsToggled;
                return;
        }
        for (var e = element; e != null; e = e.Parent)
        {
            if (e is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList() is { Count: > 0 } taps)
            {
                foreach (var tap in taps)
                {
                    typeof(TapGestureRecognizer).GetMethod("SendTapped", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tap, new object[] { view, null });
                }
                return;
            }
            if (e is SwipeItemView swipeItem)
            {
                swipeItem.Command?.Execute(swipeItem.CommandParameter);
                return;
            }
            if (e.Parent is CarouselView carousel)
            {
                carousel.CurrentItem = e.BindingContext;
                return;
            }
            if (e.Parent is SelectableItemsView list && list.SelectionMode != SelectionMode.None)
            {
                list.SelectedItem = e.BindingContext;
                return;
            }
        }
    }

    /// <summary>
    /// Runs one typed command and returns what it answers (the screen after it, or an error).
    /// </summary>
    public string Execute(string line)
    {
        var parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0) return string.Empty;
        var rest = parts.Length > 1 ? parts[1] : string.Empty;
        if (shown.Count == 0) Screen();
        try
        {
            switch (parts[0].ToLowerInvariant())
            {
                case "tap":
                    if (!Answer(rest)) Invoke(() => Tap(Find(rest)));
                    break;
                case "type":
                    {
                        var (what, value) = SplitLast(rest);
                        Invoke(() => Type(Find(what), value));
                        break;
                    }
                case "pick":
                    {
                        var (what, value) = SplitLast(rest);
                        Invoke(() => ((Picker)Find(what)).SelectedIndex = int.Parse(value));
                        break;
                    }
                case "date":
                    {
                        var (what, value) = SplitLast(rest);
                        Invoke(() => ((DatePicker)Find(what)).Date = DateTime.Parse(value));
                        break;
                    }
                case "back":
                    Invoke(() => Shell.SendBackButtonPressed());
                    break;
                case "flyout":
                    Invoke(() => Shell.FlyoutIsPresented = !Shell.FlyoutIsPresented);
                    break;
                case "go":
                    Invoke(() => Shell.GoToAsync(rest));
                    break;
                case "wait":
                    Settle(double.Parse(rest, System.Globalization.CultureInfo.InvariantCulture));
                    break;
                case "scroll":
                    Invoke(() => ScrollToEnd((ItemsView)Find(rest)));
                    break;
                case "camera":
                    BarcodeScanning.Methods.CameraPermissionGranted = rest != "deny";
                    break;
                case "photo":
                    PhotoPicker.Next = rest == "cancel" ? null : Path.GetFullPath(rest);
                    break;
                case "scan":
                    Invoke(() => BarcodeScanning.CameraView.ShowCode(rest));
                    break;
                case "show":
                    break;
                default:
                    return $"unknown command '{parts[0]}'";
            }
        }
        catch (Exception e)
        {
            return $"error: {(e is TargetInvocationException t ? t.InnerException : e).Message}";
        }
        Settle();
        return Screen();
    }

    /// <summary>
    /// Swipes a list to its end: it reports the scroll and that its last items are shown.
    /// </summary>
    private static void ScrollToEnd(ItemsView items)
    {
        var count = items.ItemsSource?.Cast<object>().Count() ?? 0;
        items.SendScrolled(new ItemsViewScrolledEventArgs { FirstVisibleItemIndex = Math.Max(0, count - 5), LastVisibleItemIndex = count - 1 });
        items.SendRemainingItemsThresholdReached();
    }

    private static (string, string) SplitLast(string text)
    {
        // "type 3 some text" or "type Machine name some text": the element is the first word.
        var parts = text.Split(' ', 2);
        return (parts[0], parts.Length > 1 ? parts[1] : string.Empty);
    }

    private static void Type(Element element, string text)
    {
        switch (element)
        {
            case SearchBar search:
                search.Text = text;
                search.OnSearchButtonPressed();
                break;
            case Entry entry:
                entry.Text = text;
                entry.SendCompleted();
                entry.Unfocus();
                break;
            case Editor editor:
                editor.Text = text;
                break;
            default:
                throw new ArgumentException("that is not a text field");
        }
    }

    /// <summary>
    /// Answers the oldest open alert when the text is one of its buttons.
    /// </summary>
    private bool Answer(string button)
    {
        lock (alerts)
        {
            var alert = alerts.FirstOrDefault();
            if (alert == null) return false;
            bool? result = string.Equals(button, alert.Accept, StringComparison.OrdinalIgnoreCase) ? true
                : string.Equals(button, alert.Cancel, StringComparison.OrdinalIgnoreCase) ? false : null;
            if (result == null) return false;
            alerts.Remove(alert);
            alert.SetResult(result.Value);
            return true;
        }
    }

    internal void OnAlert(AlertArguments arguments)
    {
        lock (alerts) alerts.Add(arguments);
    }

    /// <summary>
    /// The phone's services: the app's own, plus the animation clock and the alert dialogs that
    /// the platform would give.
    /// </summary>
    private sealed class PhoneServices(IServiceProvider inner, Phone phone) : IServiceProvider
    {
        private readonly IAnimationManager animations = new AnimationManager(new Ticker());
        private object alertSubscription;

        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(IAnimationManager)) return animations;
            if (serviceType.Name == "IAlertManagerSubscription")
            {
                return alertSubscription ??= AlertDialogs.Create(serviceType, phone);
            }
            return inner.GetService(serviceType);
        }
    }
}

/// <summary>
/// Shows the app's alerts on the phone's screen (the platform's dialog).
/// </summary>
public class AlertDialogs : DispatchProxy
{
    private Phone phone;

    internal static object Create(Type subscription, Phone phone)
    {
        var proxy = DispatchProxy.Create(subscription, typeof(AlertDialogs));
        ((AlertDialogs)proxy).phone = phone;
        return proxy;
    }

    protected override object Invoke(MethodInfo targetMethod, object[] args)
    {
        if (targetMethod.Name == "OnAlertRequested")
        {
            phone.OnAlert((AlertArguments)args[1]);
        }
        return null;
    }
}

/// <summary>
/// The phone's photo picker: it answers the photo that the person chose beforehand with the
/// "photo PATH" command, or nothing ("photo cancel", and at first).
/// </summary>
public class PhotoPicker : DispatchProxy
{
    public static string Next { get; set; }

    protected override object Invoke(MethodInfo targetMethod, object[] args)
    {
        if (targetMethod.Name == nameof(IMediaPicker.PickPhotoAsync))
        {
            return Task.FromResult(Next == null ? null : new FileResult(Next));
        }
        return targetMethod.ReturnType == typeof(bool) ? false : null;
    }
}

internal sealed class FontSizes : IFontNamedSizeService
{
    public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
    {
        NamedSize.Micro => 10,
        NamedSize.Small => 12,
        NamedSize.Medium => 16,
        NamedSize.Large => 20,
        NamedSize.Title => 24,
        _ => 14,
    };
}

internal sealed class PhoneDeviceInfo : IDeviceInfo
{
    public string Model => "HostPhone";
    public string Manufacturer => "Host";
    public string Name => "host-phone";
    public string VersionString => "14";
    public Version Version => new(14, 0);
    public DevicePlatform Platform => DevicePlatform.Android;
    public DeviceIdiom Idiom => DeviceIdiom.Phone;
    public DeviceType DeviceType => DeviceType.Virtual;
}
