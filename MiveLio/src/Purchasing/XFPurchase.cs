/*
 * Plain field bag for one purchase: receipt, product, numeric state and time.
 */
using System;

namespace MiveLio.Purchasing
{
	public class XFPurchase
	{
		public String Receipt;
		public String Product;
		public Int32 State;
		public long Time;
	}
}
