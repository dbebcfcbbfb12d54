namespace PrideTro;

public static class MauiProgram
{
    public static MauiApp CreateMauiApp()
    {
        var builder = MauiApp.CreateBuilder();
        builder
            .UseMauiApp<App>()
            .ConfigureFonts(fonts =>
            {
                fonts.AddFont("fa-solid-900.ttf", "FontSolid");
                fonts.AddFont("Kanit-Regular.ttf", "KanitRegular");
            });
#if ANDROID
        builder.UseMauiCompatibility()
            .ConfigureMauiHandlers(handlers =>
            {
                handlers.AddCompatibilityRenderer(typeof(CustomEntry), typeof(Droid.CustomRenderers.CustomEntryRenderer));
                handlers.AddCompatibilityRenderer(typeof(CustomPicker), typeof(Droid.CustomRenderers.CustomPickerRenderer));
                handlers.AddCompatibilityRenderer(typeof(CustomPicker2), typeof(Droid.CustomRenderers.CustomPicker2Renderer));
                handlers.AddCompatibilityRenderer(typeof(CustomDatePicker), typeof(Droid.CustomRenderers.CustomDatePickerRenderer));
                handlers.AddCompatibilityRenderer(typeof(SearchBar), typeof(Droid.CustomRenderers.CustomSearchBarRenderer));
            })
            .ConfigureEffects(effects =>
            {
                effects.Add<LongPressedEffect, Droid.Effects.AndroidLongPressedEffect>();
            });
#endif
        return builder.Build();
    }
}
