// Stand-in for the licence module that Products asks for the printer licence: it always
// refuses. There is no key and no printer licence, so the program runs in demo mode.
public class frmLicensmain
{
	public frmLicensmain(bool option1, bool option2)
	{
	}

	public string getPrinterParKey()
	{
		return "";
	}

	public int AmountOfPrinters
	{
		get { return 0; }
	}

	public int getHowManyUsedPrinterLic()
	{
		return 0;
	}
}
