/*
 * Position subtype adding nothing beyond the base constructor.
 */
using System;

namespace PRIDALOR.LANLAVIK
{
	[Serializable]
	public class eBKPPosition : Position
	{
		public eBKPPosition()
			: base()
		{
		}
	}
}
