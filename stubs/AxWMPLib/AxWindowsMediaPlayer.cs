// Stand-in for the Windows Media Player ActiveX control (AxWMPLib), which needs COM and is not
// on this machine. It holds only what MainForm.Designer.cs sets: a hidden control with OcxState.
using System.ComponentModel;
using System.Windows.Forms;

namespace AxWMPLib
{
    public class AxWindowsMediaPlayer : Control, ISupportInitialize
    {
        public AxHost.State OcxState { get; set; }

        public void BeginInit() { }

        public void EndInit() { }
    }
}
