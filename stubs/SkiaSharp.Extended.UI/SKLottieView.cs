// Stand-in for the SkiaSharp.Extended.UI package's Lottie animation view: it holds the animation
// file's name and play settings; there is no renderer here to play it.
namespace SkiaSharp.Extended.UI.Controls;

public enum SKLottieRepeatMode { Restart, Reverse }

public class SKLottieView : View
{
    public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(string), typeof(SKLottieView));
    public static readonly BindableProperty RepeatCountProperty = BindableProperty.Create(nameof(RepeatCount), typeof(int), typeof(SKLottieView), 0);
    public static readonly BindableProperty RepeatModeProperty = BindableProperty.Create(nameof(RepeatMode), typeof(SKLottieRepeatMode), typeof(SKLottieView), SKLottieRepeatMode.Restart);

    public string Source { get => (string)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
    public int RepeatCount { get => (int)GetValue(RepeatCountProperty); set => SetValue(RepeatCountProperty, value); }
    public SKLottieRepeatMode RepeatMode { get => (SKLottieRepeatMode)GetValue(RepeatModeProperty); set => SetValue(RepeatModeProperty, value); }
}
