// Stand-in for the IrisSkin2 skin engine (Sunisoft.IrisSkin.SkinEngine), not the original library.
// It only accepts the settings the program makes and applies no skin.
using System.ComponentModel;
using System.Windows.Forms;

namespace Sunisoft.IrisSkin
{
    public class SkinEngine : Component
    {
        public SkinEngine(Control owner) { Owner = owner; }

        public Control Owner { get; private set; }
        public string SerialNumber { get; set; }
        public string SkinFile { get; set; }
        public bool SkinScrollBar { get; set; }
    }
}
