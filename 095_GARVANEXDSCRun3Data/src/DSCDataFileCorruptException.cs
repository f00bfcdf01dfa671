/*
 * Exception raised when a compressed run file fails its hash check.
 */
using System;

namespace GARVANEX.DSCRun3Data
{
	public class DSCDataFileCorruptException : Exception
	{
		public DSCDataFileCorruptException()
		{
		}
	}
}
