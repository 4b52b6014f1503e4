/*
 * Carries one received byte array to DataRecievedHandler subscribers.
 */
using System;

namespace MixTraffic
{
    public class SocketArg:EventArgs
	{
		private byte[] buf;
		public byte[] Buf
		{
			get
			{
				return buf;
			}
		}

		public SocketArg(byte[] buf)
		{
			this.buf = buf;
		}
	}
}
