using System.Windows;

namespace OPC.AutoWeighingSystem
{
    public partial class App : Application
    {
    }
}
