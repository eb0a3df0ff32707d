namespace TORNEVAN
{
    using System.Windows.Forms;

    public class DeviceItem : ListViewItem 
    {
        /// <summary>
        /// Kept apart from Text and SubItems, so the properties still return the constructor values
        /// if the displayed text is edited later.
        /// </summary>
        string m_DeviceName, m_Desc;
        
        public DeviceItem(string Devicename,string Desc)
        {
            m_DeviceName = Devicename;
            m_Desc = Desc;
            // The name fills the first column and the description goes in the second column in
            // Details view.
            this.Text = m_DeviceName;
            this.SubItems.Add(Desc);
        }

        public string DeviceName
        {
            get
            {
                return m_DeviceName;
            }
        }
        public string DeviceDesc
        {
            get
            {
                return m_Desc;
            }
        }

    }
}
