#pragma warning disable
namespace __XamlGeneratedCode__ {
    using Microsoft.Maui;
    using Microsoft.Maui.Controls;
    using Microsoft.Maui.Controls.Xaml;
    using Microsoft.Maui.Graphics;
    using System.ComponentModel;
    
    
    [global::Microsoft.Maui.Controls.Xaml.XamlFilePathAttribute("Resources/Styles/Colors.xaml")]
    [global::Microsoft.Maui.Controls.Xaml.XamlCompilationAttribute(global::Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    public class __Type10FE125C17BF15C0 : Microsoft.Maui.Controls.ResourceDictionary {
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
        public __Type10FE125C17BF15C0() {
            this.InitializeComponent();
        }
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
        private void InitializeComponent() {
            global::Microsoft.Maui.Graphics.Color SurfaceDefault = new global::Microsoft.Maui.Graphics.Color(1f, 1f, 1f, 1f);
            global::Microsoft.Maui.Graphics.Color SurfaceHover = new global::Microsoft.Maui.Graphics.Color(0.9607843f, 0.9607843f, 0.9607843f, 1f);
            global::Microsoft.Maui.Graphics.Color TextDefault = new global::Microsoft.Maui.Graphics.Color(0.09803922f, 0.09803922f, 0.09803922f, 1f);
            global::Microsoft.Maui.Graphics.Color TextMedium = new global::Microsoft.Maui.Graphics.Color(0.36078432f, 0.36078432f, 0.36078432f, 1f);
            global::Microsoft.Maui.Graphics.Color TextLight = new global::Microsoft.Maui.Graphics.Color(0.7019608f, 0.7019608f, 0.7019608f, 1f);
            global::Microsoft.Maui.Graphics.Color TextInverted = new global::Microsoft.Maui.Graphics.Color(1f, 1f, 1f, 1f);
            global::Microsoft.Maui.Graphics.Color BorderDefault = new global::Microsoft.Maui.Graphics.Color(0.8784314f, 0.8784314f, 0.8784314f, 1f);
            global::Microsoft.Maui.Graphics.Color BorderLight = new global::Microsoft.Maui.Graphics.Color(0.92156863f, 0.92156863f, 0.92156863f, 1f);
            global::Microsoft.Maui.Graphics.Color BorderField = new global::Microsoft.Maui.Graphics.Color(0.8f, 0.8f, 0.8f, 1f);
            global::Microsoft.Maui.Graphics.Color ContrastDefault = new global::Microsoft.Maui.Graphics.Color(0.25882354f, 0.25882354f, 0.25882354f, 1f);
            global::Microsoft.Maui.Graphics.Color DisabledDefault = new global::Microsoft.Maui.Graphics.Color(0.8784314f, 0.8784314f, 0.8784314f, 1f);
            global::Microsoft.Maui.Graphics.Color PrimaryDefault = new global::Microsoft.Maui.Graphics.Color(0.23137255f, 0.5137255f, 0.43529412f, 1f);
            global::Microsoft.Maui.Graphics.Color PrimarySurface = new global::Microsoft.Maui.Graphics.Color(0.81960785f, 0.90588236f, 0.8666667f, 1f);
            global::Microsoft.Maui.Graphics.Color InformationDefault = new global::Microsoft.Maui.Graphics.Color(0f, 0.46666667f, 0.8666667f, 1f);
            global::Microsoft.Maui.Graphics.Color ErrorDefault = new global::Microsoft.Maui.Graphics.Color(0.85882354f, 0.21568628f, 0.31764707f, 1f);
            global::Microsoft.Maui.Graphics.Color ErrorInput = new global::Microsoft.Maui.Graphics.Color(0.7529412f, 0.015686275f, 0.14901961f, 1f);
            global::Microsoft.Maui.Graphics.Color WarningDefault = new global::Microsoft.Maui.Graphics.Color(0.90588236f, 0.6117647f, 0.1882353f, 1f);
            global::Microsoft.Maui.Graphics.Color WarningSurface = new global::Microsoft.Maui.Graphics.Color(1f, 0.972549f, 0.9490196f, 1f);
            global::Microsoft.Maui.Graphics.Color SurfaceDefaultDark = new global::Microsoft.Maui.Graphics.Color(0.14117648f, 0.14117648f, 0.14117648f, 1f);
            global::Microsoft.Maui.Graphics.Color SurfaceHoverDark = new global::Microsoft.Maui.Graphics.Color(0.22352941f, 0.22352941f, 0.22352941f, 1f);
            global::Microsoft.Maui.Graphics.Color TextDefaultDark = new global::Microsoft.Maui.Graphics.Color(0.9019608f, 0.9019608f, 0.9019608f, 1f);
            global::Microsoft.Maui.Graphics.Color TextMediumDark = new global::Microsoft.Maui.Graphics.Color(0.8f, 0.8f, 0.8f, 1f);
            global::Microsoft.Maui.Graphics.Color TextLightDark = new global::Microsoft.Maui.Graphics.Color(0.5019608f, 0.5019608f, 0.5019608f, 1f);
            global::Microsoft.Maui.Graphics.Color TextInvertedDark = new global::Microsoft.Maui.Graphics.Color(0.09803922f, 0.09803922f, 0.09803922f, 1f);
            global::Microsoft.Maui.Graphics.Color BorderDefaultDark = new global::Microsoft.Maui.Graphics.Color(0.2784314f, 0.2784314f, 0.2784314f, 1f);
            global::Microsoft.Maui.Graphics.Color BorderLightDark = new global::Microsoft.Maui.Graphics.Color(0.1764706f, 0.1764706f, 0.1764706f, 1f);
            global::Microsoft.Maui.Graphics.Color BorderFieldDark = new global::Microsoft.Maui.Graphics.Color(0.36078432f, 0.36078432f, 0.36078432f, 1f);
            global::Microsoft.Maui.Graphics.Color ContrastDefaultDark = new global::Microsoft.Maui.Graphics.Color(0.8784314f, 0.8784314f, 0.8784314f, 1f);
            global::Microsoft.Maui.Graphics.Color DisabledDefaultDark = new global::Microsoft.Maui.Graphics.Color(0.1764706f, 0.1764706f, 0.1764706f, 1f);
            global::Microsoft.Maui.Graphics.Color PrimaryDefaultDark = new global::Microsoft.Maui.Graphics.Color(0.6666667f, 0.80784315f, 0.7529412f, 1f);
            global::Microsoft.Maui.Graphics.Color PrimarySurfaceDark = new global::Microsoft.Maui.Graphics.Color(0.6666667f, 0.80784315f, 0.7529412f, 1f);
            global::Microsoft.Maui.Graphics.Color InformationDefaultDark = new global::Microsoft.Maui.Graphics.Color(0.5254902f, 0.627451f, 0.74509805f, 1f);
            global::Microsoft.Maui.Graphics.Color ErrorDefaultDark = new global::Microsoft.Maui.Graphics.Color(0.85882354f, 0.21568628f, 0.31764707f, 1f);
            global::Microsoft.Maui.Graphics.Color ErrorInputDark = new global::Microsoft.Maui.Graphics.Color(1f, 0.5294118f, 0.56078434f, 1f);
            global::Microsoft.Maui.Graphics.Color WarningDefaultDark = new global::Microsoft.Maui.Graphics.Color(0.90588236f, 0.6117647f, 0.1882353f, 1f);
            global::Microsoft.Maui.Graphics.Color WarningSurfaceDark = new global::Microsoft.Maui.Graphics.Color(0.2901961f, 0.25490198f, 0.22745098f, 1f);
            global::Microsoft.Maui.Graphics.Color SuccessDefault = new global::Microsoft.Maui.Graphics.Color(0.047058824f, 0.5372549f, 0.33333334f, 1f);
            global::Microsoft.Maui.Graphics.Color DefaultColor = global::Microsoft.Maui.Graphics.Colors.Magenta;
            __Type10FE125C17BF15C0 __rootElement = this;
            global::Microsoft.Maui.Controls.Internals.NameScope __nsScope = new global::Microsoft.Maui.Controls.Internals.NameScope();
            this.Add("SurfaceDefault", SurfaceDefault);
            this.Add("SurfaceHover", SurfaceHover);
            this.Add("TextDefault", TextDefault);
            this.Add("TextMedium", TextMedium);
            this.Add("TextLight", TextLight);
            this.Add("TextInverted", TextInverted);
            this.Add("BorderDefault", BorderDefault);
            this.Add("BorderLight", BorderLight);
            this.Add("BorderField", BorderField);
            this.Add("ContrastDefault", ContrastDefault);
            this.Add("DisabledDefault", DisabledDefault);
            this.Add("PrimaryDefault", PrimaryDefault);
            this.Add("PrimarySurface", PrimarySurface);
            this.Add("InformationDefault", InformationDefault);
            this.Add("ErrorDefault", ErrorDefault);
            this.Add("ErrorInput", ErrorInput);
            this.Add("WarningDefault", WarningDefault);
            this.Add("WarningSurface", WarningSurface);
            this.Add("SurfaceDefaultDark", SurfaceDefaultDark);
            this.Add("SurfaceHoverDark", SurfaceHoverDark);
            this.Add("TextDefaultDark", TextDefaultDark);
            this.Add("TextMediumDark", TextMediumDark);
            this.Add("TextLightDark", TextLightDark);
            this.Add("TextInvertedDark", TextInvertedDark);
            this.Add("BorderDefaultDark", BorderDefaultDark);
            this.Add("BorderLightDark", BorderLightDark);
            this.Add("BorderFieldDark", BorderFieldDark);
            this.Add("ContrastDefaultDark", ContrastDefaultDark);
            this.Add("DisabledDefaultDark", DisabledDefaultDark);
            this.Add("PrimaryDefaultDark", PrimaryDefaultDark);
            this.Add("PrimarySurfaceDark", PrimarySurfaceDark);
            this.Add("InformationDefaultDark", InformationDefaultDark);
            this.Add("ErrorDefaultDark", ErrorDefaultDark);
            this.Add("ErrorInputDark", ErrorInputDark);
            this.Add("WarningDefaultDark", WarningDefaultDark);
            this.Add("WarningSurfaceDark", WarningSurfaceDark);
            this.Add("SuccessDefault", SuccessDefault);
            this.Add("DefaultColor", DefaultColor);
        }
    }
}
#pragma warning restore
