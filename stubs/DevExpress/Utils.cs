// Stand-in for DevExpress.Utils: the appearance settings that MainForm's band grid sets; kept and ignored.
namespace DevExpress.Utils
{
    public enum HorzAlignment { Default, Near, Center, Far }
    public enum VertAlignment { Default, Top, Center, Bottom }

    public class AppearanceOptions
    {
        public bool UseTextOptions;
    }

    public class TextOptions
    {
        public HorzAlignment HAlignment;
        public VertAlignment VAlignment;
    }

    public class AppearanceObject
    {
        public AppearanceOptions Options = new AppearanceOptions();
        public TextOptions TextOptions = new TextOptions();
    }
}
