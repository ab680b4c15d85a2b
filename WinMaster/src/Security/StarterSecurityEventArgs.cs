/*
 * Event data carrying one StarterAccess value, fixed at construction and read through
 * NewAccessLevel.
 */
using System;

namespace WinMaster.Security
{
	public class StarterSecurityEventArgs : EventArgs
	{
		private StarterAccess newAccessLevel;
		public StarterSecurityEventArgs (StarterAccess accessLevel)
		{
			newAccessLevel = accessLevel;
		}

		public StarterAccess NewAccessLevel
		{
			get { return this.newAccessLevel; }
		}
	}
}
