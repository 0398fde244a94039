// Stand-in for the vendor's tuning tool that hosts this program's forms as plug-ins. It connects
// an IQComm (the LibComm stand-in) to a board folder and opens the form of the class named on
// its command line, through its (IQComm, ChipID, ApiVersion) constructor where it has one, else
// its parameterless one.
//
//   IQTool.exe <FormClassName> <boardFolder> [chip] [connect mode]
using System;
using System.Linq;
using System.Windows.Forms;
using LibComm;

namespace IQTool
{
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: IQTool.exe <FormClassName> <boardFolder> [chip] [connect mode]");
                return 2;
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            ChipID chip = args.Length > 2 ? (ChipID)Enum.Parse(typeof(ChipID), args[2]) : ChipID.I5;
            CONNECT_MODE mode = args.Length > 3 ? (CONNECT_MODE)Enum.Parse(typeof(CONNECT_MODE), args[3]) : CONNECT_MODE.ETHERNET;
            Application.Run(CreateForm(args[0], new IQComm(args[1], mode, chip), chip));
            return 0;
        }

        /// <summary>
        /// Creates the program's form of that class name for the connected board.
        /// </summary>
        public static Form CreateForm(string formClassName, IQComm iqComm, ChipID chip)
        {
            Type formType = typeof(GarnoFen.FormGarnoFen).Assembly.GetTypes()
                .Single(type => type.Name == formClassName && typeof(Form).IsAssignableFrom(type));
            if (formType.GetConstructor(new[] { typeof(IQComm), typeof(ChipID), typeof(ApiVersion) }) != null)
            {
                return (Form)Activator.CreateInstance(formType, iqComm, chip, default(ApiVersion));
            }
            return (Form)Activator.CreateInstance(formType);
        }
    }
}
