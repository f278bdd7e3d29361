// Stands in for the phone's screen, in text: it shows the page on top (and any popup above it)
// by reflecting over the page models (and the radio buttons a view handles itself), and turns each
// input line into a user's act. A camera preview on screen stands in for the phone's camera.
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Windows.Input;
using BarcodeScanning;
using Microsoft.Maui.Controls;

namespace InStore.Host;

public sealed class Screen(Application app, TextWriter output)
{
    private readonly List<object> _listed = [];
    private object? _pageModel;

    /// <summary>The page on top of the window, below any popup.</summary>
    public Page? TopPage
    {
        get
        {
            var page = app.Windows.FirstOrDefault()?.Page;
            if (page?.Navigation.ModalStack.LastOrDefault() is { } modal) page = modal;
            while (true)
            {
                switch (page)
                {
                    case NavigationPage navigation when navigation.CurrentPage != null: page = navigation.CurrentPage; continue;
                    case FlyoutPage flyout: page = flyout.Detail; continue;
                    case TabbedPage tabbed when tabbed.CurrentPage != null: page = tabbed.CurrentPage; continue;
                }
                return page;
            }
        }
    }

    public static IReadOnlyList<Page> Popups => Mopups.Services.MopupService.Instance.PopupStack.Cast<Page>().ToList();

    /// <summary>The page that takes the user's acts: the top popup, else the top page.</summary>
    public Page? Top => Popups.LastOrDefault() ?? TopPage;

    /// <summary>The page's model and the models of the views it shows, page model first.</summary>
    public static List<object> Models(Element root)
    {
        var models = new List<object>();
        void Walk(IVisualTreeElement element)
        {
            // A border's stroke shape may come from a shared style, bound to whichever page used it last.
            if (element is VisualElement { IsVisible: false } or Microsoft.Maui.Controls.Shapes.Shape { Parent: Border }) return;
            if (element is BindableObject { BindingContext: { } context } && !models.Contains(context) && context is not string)
                models.Add(context);
            if (element is ItemsView) return;
            foreach (var child in element.GetVisualChildren()) Walk(child);
        }
        Walk(root);
        return models;
    }

    public void Print()
    {
        _listed.Clear();
        if (TopPage is { } page) PrintPage("page", page);
        foreach (var popup in Popups) PrintPage("popup", popup);
        output.WriteLine();
    }

    /// <summary>The radio buttons a page shows (a choice the view itself acts on when checked).</summary>
    public static List<RadioButton> Choices(Element root)
    {
        var choices = new List<RadioButton>();
        void Walk(IVisualTreeElement element)
        {
            if (element is VisualElement { IsVisible: false } or ItemsView) return;
            if (element is RadioButton radio) choices.Add(radio);
            foreach (var child in element.GetVisualChildren()) Walk(child);
        }
        Walk(root);
        return choices;
    }

    private void PrintPage(string kind, Page page)
    {
        var models = Models(page);
        var choices = Choices(page);
        var shown = Descendants(page).Select(e => e is ItemsView view ? view.ItemsSource : e is Layout layout ? BindableLayout.GetItemsSource(layout) : null)
            .OfType<object>().ToHashSet(ReferenceEqualityComparer.Instance);
        var lists = models.ToDictionary(m => m, m => Lists(m).Concat(HeldLists(m, models, shown)).ToList(), ReferenceEqualityComparer.Instance);
        var listedItems = lists.Values.SelectMany(modelLists => modelLists.SelectMany(l => Nested(l.Items, 0))).ToHashSet(ReferenceEqualityComparer.Instance);
        // A page's own model is printed even when it is also listed (and there not expanded again).
        _pageModel = page.BindingContext;
        models = models.Where(m => !listedItems.Contains(m) || m == _pageModel).ToList();
        var title = page.Title ?? models.Select(m => Readable(m).FirstOrDefault(p => p.Name == "Title").Value).FirstOrDefault(t => t != null);
        output.WriteLine($"== {kind}: {page.GetType().Name}{(string.IsNullOrEmpty(title as string) ? "" : $" \"{title}\"")}");
        if (choices.Count > 0) output.WriteLine("  choices: " + string.Join("  ", choices.Select(Describe)));
        // The page's own commands, such as a sheet's back arrow.
        var own = Commands(page).Select(c => c.Name).ToList();
        if (own.Count > 0) output.WriteLine("  commands: " + string.Join(" ", own));
        foreach (var model in models)
        {
            output.WriteLine($"  [{model.GetType().Name}]");
            var values = Readable(model).Where(p => p.Name != "Title" && p.Value is not null and not "").ToList();
            if (values.Count > 0) output.WriteLine("    " + string.Join("  ", values.Select(p => $"{p.Name}={Show(p.Value)}")));
            foreach (var (name, items) in lists[model]) PrintList(name, items, "    ", 0);
            var commands = Commands(model).Where(c => c.Command.CanExecute(null) || c.Command.GetType().IsGenericType).Select(c => c.Name).ToList();
            if (commands.Count > 0) output.WriteLine("    commands: " + string.Join(" ", commands));
        }
    }

    /// <summary>
    /// Numbers a list's items; under each, a group's members or the item's own lists of models, two
    /// levels deep.
    /// </summary>
    private void PrintList(string name, IEnumerable<object> items, string indent, int depth)
    {
        if (name.Length > 0) output.WriteLine($"{indent}{name}:");
        foreach (var item in items.Take(30))
        {
            _listed.Add(item);
            output.WriteLine($"{indent}  #{_listed.Count} {Describe(item)}");
            foreach (var (inner, members) in depth < 2 && item != _pageModel ? Inner(item) : []) PrintList(inner, members, indent + (inner.Length > 0 ? "    " : "  "), depth + 1);
        }
    }

    private static IEnumerable<(string Name, IEnumerable<object> Items)> Inner(object item) =>
        item is IEnumerable group and not string
            ? [("", group.Cast<object>().ToList())]
            : Lists(item).Where(l => !l.Items.All(i => IsSimple(i.GetType())));

    private static IEnumerable<object> Nested(IEnumerable<object> items, int depth) =>
        items.Take(30).SelectMany(i => depth < 2 ? Inner(i).SelectMany(l => Nested(l.Items, depth + 1)).Prepend(i) : [i]);

    /// <summary>Carries out one input line; returns false when nothing on screen takes it.</summary>
    public bool Act(string line, Action<string> scan)
    {
        line = line.Trim();
        if (line.StartsWith("scan ", StringComparison.OrdinalIgnoreCase))
        {
            // A camera preview on screen reads the code as one detected barcode; otherwise the
            // handheld's scanner does.
            var code = line[5..].Trim();
            var camera = new[] { TopPage }.Concat(Popups).OfType<Element>().SelectMany(Descendants).OfType<CameraView>()
                .FirstOrDefault(c => c.CameraEnabled && c.IsVisible);
            if (camera?.OnDetectionFinishedCommand is { } detected)
                detected.Execute(new HashSet<BarcodeResult> { new() { RawValue = code } });
            else
                scan(code);
            return true;
        }
        if (line.StartsWith("check ", StringComparison.OrdinalIgnoreCase))
        {
            // Tapping a radio button by its text (or value).
            var text = line[6..].Trim();
            var choice = Top is { } page ? Choices(page).FirstOrDefault(c => $"{c.Content}" == text || $"{c.Value}" == text) : null;
            if (choice == null) return false;
            choice.IsChecked = true;
            return true;
        }
        var models = Top is { } top ? Models(top) : [];
        if (line is ['#', .. var itemNumber] && int.TryParse(itemNumber, out var index) && index >= 1 && index <= _listed.Count)
        {
            // Tapping a listed item runs the item's own command; a listed radio button is tapped
            // in the row its list shows for it.
            if (_listed[index - 1] is RadioButton listed) return Top is { } shown && CheckInRow(shown, listed);
            var own = Commands(_listed[index - 1]).Select(c => c.Command).FirstOrDefault();
            if (own == null || !own.CanExecute(null)) return false;
            own.Execute(null);
            return true;
        }
        var equals = line.IndexOf('=');
        var space = line.IndexOf(' ');
        if (equals > 0 && (space < 0 || equals < space))
        {
            var name = line[..equals].Trim();
            var property = models.Select(m => (Model: m, Property: m.GetType().GetProperty(name))).FirstOrDefault(p => p.Property?.CanWrite == true);
            if (property.Property == null) return false;
            // `#n` picks the n-th listed item (a picker's choice); other text is typed. What the
            // field can't take is refused.
            var text = line[(equals + 1)..];
            object? value;
            if (text is ['#', .. var pick] && int.TryParse(pick, out var p) && p >= 1 && p <= _listed.Count && property.Property.PropertyType.IsInstanceOfType(_listed[p - 1]))
                value = _listed[p - 1];
            else
                try { value = Convert(text, property.Property.PropertyType); }
                catch (Exception e) when (e is InvalidCastException or FormatException or ArgumentException or OverflowException) { return false; }
            property.Property.SetValue(property.Model, value);
            return true;
        }
        var commandName = space < 0 ? line : line[..space];
        var argument = space < 0 ? null : line[(space + 1)..].Trim();
        var command = models.Concat(Top is { } owner ? [owner] : []).SelectMany(Commands).FirstOrDefault(c => c.Name.Equals(commandName, StringComparison.OrdinalIgnoreCase)).Command;
        if (command == null) return false;
        object? parameter = argument is ['#', .. var number] && int.TryParse(number, out var n) && n >= 1 && n <= _listed.Count
            ? _listed[n - 1]
            : argument;
        try
        {
            if (!command.CanExecute(parameter)) return false;
            command.Execute(parameter);
        }
        catch (ArgumentException)
        {
            // A listed item of another type than the command takes.
            return false;
        }
        return true;
    }

    /// <summary>Builds the row a list shows for the item (as the phone does when it scrolls into view) and checks its radio button.</summary>
    private static bool CheckInRow(Element root, RadioButton item)
    {
        var list = Descendants(root).OfType<ItemsView>().FirstOrDefault(v => v.ItemsSource?.Cast<object>().Contains(item) == true);
        if (list?.ItemTemplate is not { } template) return false;
        if (template is DataTemplateSelector selector) template = selector.SelectTemplate(item, list);
        var row = (Element)template.CreateContent();
        row.BindingContext = item;
        row.Parent = list;
        var radio = Descendants(row).OfType<RadioButton>().FirstOrDefault();
        if (radio == null) return false;
        radio.IsChecked = true;
        return true;
    }

    private static IEnumerable<Element> Descendants(Element root) =>
        ((IVisualTreeElement)root).GetVisualChildren().OfType<Element>().SelectMany(c => Descendants(c).Prepend(c));

    private static bool IsOwn(PropertyInfo p) =>
        p.DeclaringType?.Namespace is { } ns && !ns.StartsWith("Microsoft.") && !ns.StartsWith("CommunityToolkit.") && !ns.StartsWith("System.")
        && p.GetIndexParameters().Length == 0 && p.GetMethod?.IsPublic == true;

    private static bool IsSimple(Type type)
    {
        type = Nullable.GetUnderlyingType(type) ?? type;
        return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime)
               || type == typeof(DateTimeOffset) || type == typeof(Guid) || type == typeof(TimeSpan);
    }

    private static IEnumerable<(string Name, object? Value)> Readable(object model) =>
        model.GetType().GetProperties().Where(p => IsOwn(p) && IsSimple(p.PropertyType)).Select(p => (p.Name, Get(p, model)));

    private static IEnumerable<(string Name, IEnumerable<object> Items)> Lists(object model) =>
        model.GetType().GetProperties()
            .Where(p => IsOwn(p) && p.PropertyType != typeof(string) && typeof(IEnumerable).IsAssignableFrom(p.PropertyType))
            .Select(p => (p.Name, Items: (Get(p, model) as IEnumerable)?.Cast<object>().ToList() ?? []))
            .Where(l => l.Items.Count > 0)
            .Select(l => (l.Name, (IEnumerable<object>)l.Items));

    /// <summary>
    /// The lists of a model that this model holds, not on screen itself, that a list view on screen
    /// shows (named Holder.List).
    /// </summary>
    private static IEnumerable<(string Name, IEnumerable<object> Items)> HeldLists(object model, List<object> models, HashSet<object> shown) =>
        model.GetType().GetProperties()
            .Where(p => IsOwn(p) && !IsSimple(p.PropertyType) && !typeof(IEnumerable).IsAssignableFrom(p.PropertyType))
            .Select(p => (p.Name, Held: Get(p, model)))
            .Where(h => h.Held != null && !models.Contains(h.Held))
            .SelectMany(h => h.Held!.GetType().GetProperties().Where(IsOwn).Select(q => (Name: $"{h.Name}.{q.Name}", List: Get(q, h.Held!))))
            .Where(l => l.List is IEnumerable and not string && shown.Contains(l.List))
            .Select(l => (l.Name, (IEnumerable<object>)((IEnumerable)l.List!).Cast<object>().ToList()));

    private static IEnumerable<(string Name, ICommand Command)> Commands(object model) =>
        model.GetType().GetProperties()
            .Where(p => IsOwn(p) && typeof(ICommand).IsAssignableFrom(p.PropertyType))
            .Select(p => (Name: p.Name.EndsWith("Command") && p.Name != "Command" ? p.Name[..^7] : p.Name, Command: Get(p, model) as ICommand))
            .Where(c => c.Command != null)
            .Select(c => (c.Name, c.Command!));

    private static object? Get(PropertyInfo property, object model)
    {
        try { return property.GetValue(model); }
        catch { return null; }
    }

    private static string Describe(object item)
    {
        if (IsSimple(item.GetType())) return Show(item);
        if (item is RadioButton radio) return $"({(radio.IsChecked ? "x" : " ")}) {radio.Content}";
        // A group shows its key; its members follow below it.
        if (item is IEnumerable) return Show(item.GetType().GetProperty("Key")?.GetValue(item));
        if (item.GetType().GetMethod("ToString", Type.EmptyTypes)?.DeclaringType != typeof(object)) return item.ToString()!;
        // A line that holds its item or quantity in a model of its own shows that model's name or
        // quantity first.
        var nested = item.GetType().GetProperties()
            .Where(p => IsOwn(p) && !IsSimple(p.PropertyType) && !typeof(IEnumerable).IsAssignableFrom(p.PropertyType))
            .Select(p => (p.Name, Value: Get(p, item) is { } inner
                ? Readable(inner).FirstOrDefault(r => r.Name is "Name" or "Quantity" && r.Value is not null).Value
                : null))
            .Where(p => p.Value is not null);
        return string.Join("  ", nested.Concat(Readable(item).Where(p => p.Value is not null and not "")).Take(6).Select(p => $"{p.Name}={Show(p.Value)}"));
    }

    private static string Show(object? value) => value switch
    {
        string s => s.Length > 60 ? s[..60] + "…" : s,
        IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
        _ => value?.ToString() ?? ""
    };

    private static object? Convert(string text, Type type)
    {
        var target = Nullable.GetUnderlyingType(type) ?? type;
        if (target == typeof(string)) return text;
        if (text.Length == 0 && target != type) return null;
        if (target.IsEnum) return Enum.Parse(target, text, true);
        return System.Convert.ChangeType(text, target, CultureInfo.InvariantCulture);
    }
}
