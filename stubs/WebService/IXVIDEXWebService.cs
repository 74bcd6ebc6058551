// Stand-in for the application server's web-service proxy (the real server can't be had here).
using System;
using System.Data;

namespace IXVIDEX.WebService
{
	public class IXVIDEXWebService
	{
		private string _DatabaseFile;

		public IXVIDEXWebService(string sDatabaseFile)
		{
			_DatabaseFile = sDatabaseFile;
		}

		public bool Execute(DataSet inDataSet, ref DataSet outDataSet)
		{
			throw new NotImplementedException();
		}
	}
}
