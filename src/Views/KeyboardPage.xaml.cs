using PrideTro.Controls;
using PrideTro.Resources.Localization;
using PrideTro.ViewModels;

namespace PrideTro.Views;

/// <summary>
/// The remote keyboard of the current machine. The character keys are made here: the letters
/// (shown, and so sent, in upper case when exactly one of Caps and Shift is on) in both layouts,
/// the digits and a program's symbols in the NC layout, every symbol in the other.
/// </summary>
public partial class KeyboardPage : ContentPage
{
    private const string ProgramSymbols = "#.-=/;[]";
    private readonly List<KeyBoardButton> letters = new();

    public KeyboardPage()
    {
        InitializeComponent();
        var viewModel = (KeyboardViewModel)BindingContext;
        Title = $"{language.TitleKeyboard} - {viewModel.MachineName}";

        AddRow(ncLayout, "0123456789" + ProgramSymbols, KeyButtonTypes.Symbol);
        AddRow(pcLayout, string.Concat(Enum.GetValues<SymbolKeys>().Where(k => k != SymbolKeys.None).Select(k => (char)k)), KeyButtonTypes.Symbol);
        foreach (var layout in new[] { ncLayout, pcLayout })
        {
            foreach (var row in new[] { "QWERTYUIOP", "ASDFGHJKL", "ZXCVBNM" })
            {
                AddRow(layout, row, KeyButtonTypes.Alphabet);
            }
        }
        viewModel.PropertyChanged += (sender, e) =>
        {
            if (e.PropertyName is nameof(KeyboardViewModel.IsCaps) or nameof(KeyboardViewModel.IsShift)) ShowLetterCase(viewModel);
        };
        ShowLetterCase(viewModel);
    }

    private void AddRow(StackLayout layout, string keys, KeyButtonTypes type)
    {
        var row = new FlexLayout { Wrap = Microsoft.Maui.Layouts.FlexWrap.Wrap, JustifyContent = Microsoft.Maui.Layouts.FlexJustify.Center };
        foreach (var key in keys)
        {
            var button = new KeyBoardButton { Text = key.ToString(), ButtonType = type };
            button.SetBinding(Button.CommandProperty, nameof(KeyboardViewModel.KeyBoardButtonCommand));
            if (type == KeyButtonTypes.Alphabet) letters.Add(button);
            row.Children.Add(button);
        }
        layout.Children.Add(row);
    }

    private void ShowLetterCase(KeyboardViewModel viewModel)
    {
        var upper = viewModel.IsCaps ^ viewModel.IsShift;
        foreach (var letter in letters)
        {
            letter.Text = upper ? letter.Text.ToUpperInvariant() : letter.Text.ToLowerInvariant();
        }
    }
}
