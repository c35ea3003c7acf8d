using System;
using System.Windows.Forms;

namespace TorvoTix
{
	public partial class scanner : System.Windows.Forms.Form
	{
		/// <summary>
		/// Tries dpi on the resolution property and says whether the device took it; a taken
		/// value widens the range of available resolutions.
		/// </summary>
		private bool testResolutionValue(int dpi, ref WIA.Property prop)
		{
			if(prop==null)
				return false;
			try
			{
				object value=dpi;
				prop.set_Value(ref value);
			}
			catch(Exception)
			{
				return false;
			}
			if(dpi<minAvailiableResolution)
				minAvailiableResolution=dpi;
			if(dpi>maxAvailiableResolution)
				maxAvailiableResolution=dpi;
			return true;
		}

		/// <summary>
		/// Sets the resolution and the area to scan on the flatbed item. The corners are in
		/// thousandths of an inch, sorted; the area becomes pixels at dpi, at least one each way
		/// and inside the bed. A refusal of the device is told to the user and gives false.
		/// </summary>
		private bool setScanParameters(ref int dpi,int x1,int y1,int x2,int y2)
		{
			int bedW=maxWidth*dpi/1000;
			int bedH=maxHeigh*dpi/1000;
			int xStart=Math.Max(0,Math.Min(x1*dpi/1000,bedW-1));
			int yStart=Math.Max(0,Math.Min(y1*dpi/1000,bedH-1));
			int xExtent=Math.Max(1,Math.Min((x2-x1)*dpi/1000,bedW-xStart));
			int yExtent=Math.Max(1,Math.Min((y2-y1)*dpi/1000,bedH-yStart));
			try
			{
				// The resolutions come first: the positions and extents are pixels at them.
				string[] names={"Horizontal Resolution","Vertical Resolution","Horizontal Start Position",
					"Vertical Start Position","Horizontal Extent","Vertical Extent"};
				object[] values={dpi,dpi,xStart,yStart,xExtent,yExtent};
				for(int i=0;i<names.Length;i++)
				{
					foreach(WIA.Property prop in WiaDev.Items[1].Properties)
					{
						if(prop.Name.Equals(names[i]))
							prop.set_Value(ref values[i]);
					}
				}
			}
			catch(Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("The scanner refused the scan settings ("+dpi.ToString()+" dpi):\n"+ex.Message);
				return false;
			}
			return true;
		}
	}
}
