namespace PrideTro
{
    // Plain controls that the Android head's renderers restyle (Droid/CustomRenderers).
    public class CustomEntry : Entry { }

    public class CustomPicker : Picker { }

    public class CustomPicker2 : Picker { }

    public class CustomDatePicker : DatePicker { }
}
