using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using C1.Win.Localization;

namespace Example
{
    /// <summary>
    /// Runs the library's jobs as an application does, on the culture named on the command line.
    /// The translations for Strings are the resources Localization.restext and Localization.de.restext.
    /// </summary>
    static class Program
    {
        static void Main(string[] args)
        {
            if (args.Length > 0) { Strings.UICulture = new CultureInfo(args[0]); }
            Console.WriteLine("Culture: " + Strings.UICulture.Name);
            Console.WriteLine("Greeting: " + StringsManager.GetCustomString(typeof(Strings), "Greeting", "Hello"));
            Console.WriteLine("Farewell: " + AppStrings.Messages.Farewell);
            using (GreetingForm form = new GreetingForm())
            {
                StringsManager.LocalizeControl(typeof(Strings), form, typeof(GreetingForm));
                Console.WriteLine("Form: " + form.Text + ", button: " + form.m_okButton.Text);
            }
            PropertyDescriptor greeting = TypeDescriptor.GetProperties(typeof(GreetingForm))["Greeting"];
            Console.WriteLine("Category: " + greeting.Category + ", description: " + greeting.Description);
            Assembly library = typeof(StringsManager).Assembly;
            AssemblyTitleAttribute title = (AssemblyTitleAttribute)Attribute.GetCustomAttribute(library, typeof(AssemblyTitleAttribute));
            Console.WriteLine("Library: " + title.Title + " " + library.GetName().Version);
        }
    }

    /// <summary>
    /// The application's own strings, in AppStrings.de.restext: each getter looks up
    /// "Inner.Name" against AppStrings, whose culture is Strings.UICulture.
    /// </summary>
    static class AppStrings
    {
        private static readonly ResourceManager s_ResourceManager =
            new ResourceManager(typeof(AppStrings).FullName, typeof(AppStrings).Assembly);

        public static ResourceManager ResourceManager
        {
            get { return s_ResourceManager; }
        }

        public static class Messages
        {
            public static string Farewell
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Goodbye"); }
            }
        }
    }

    /// <summary>
    /// A small form whose texts come from the keys "Forms.GreetingForm...".
    /// </summary>
    class GreetingForm : Form
    {
        internal Button m_okButton = new Button();

        [C1Category(typeof(Strings), "Greeting", "Greeting")]
        [C1Description(typeof(Strings), "Greeting", "The words the form greets with")]
        public string Greeting { get; set; }
    }
}
