/*
 * Static helpers for a networking layer. A table-driven CRC-16 with polynomial 0x1021 reflects
 * each input byte and the final value; both checksum methods build the shared table on first use.
 * A WELL-512-style generator keeps its 16-word state and index in static fields shared by every
 * caller, and Wrand draws from it. The rest converts times to epoch seconds, copies and joins byte
 * arrays, and packs two 32-bit halves into one 64-bit value.
 */
using System;
using System.Collections.Generic;

namespace  NetWorkUnit
{
    using UnityEngine;
    public class Utils
    {
		static bool _mHAS_INITED = false;
		static UInt64[] _M_ULTABLE;
        private static readonly ulong _mCRC16_POLYNOMIAL = 0x1021; /* crc 多项式 */

		public static void CRC16Init()
		{ 
			if (_mHAS_INITED == true) 
			{ 
				return; 
			} 
			_M_ULTABLE = new UInt64[256]; 
			UInt64 wValue; 
			for (int i = 0; i < 256; ++i) 
			{ 
				// Each entry starts with i in the high byte and runs eight shift steps, XORing the
				// polynomial whenever bit 15 is set. For i = 1, 0x0100 reaches 0x8000 after seven
				// shifts, so the eighth gives 0x11021. Bits above 16 stay in the entry but never
				// reach the result.
				wValue = (UInt32)(i << 8); 
				for (int j = 8; j > 0; --j) 
				{ 
					if ((wValue & 0x8000) != 0 ) 
					{ 
						wValue = (wValue << 1) ^ _mCRC16_POLYNOMIAL; 
					} 
					else 
					{ 
						wValue <<= 1; 
					} 
				} 
				_M_ULTABLE[i] = wValue; 
			} 
			_mHAS_INITED = true; 
		} 
		
        /// <summary>
        /// Mirrors the lowest nBits bits and drops the rest; with nBits 8, 0x01 becomes 0x80.
        /// </summary>
        private static UInt32 CRCBitReflect(UInt64 ulData, int nBits)
        {
            UInt64 ulRef = 0;
            int i;
            for (i = 0; i < nBits; ++i)
            {
                if ((ulData & 0x01) != 0 ) // 如果最低位为1
                {
                    ulRef |= (0x01UL << (nBits - 1 - i)); // 右移为高位 正反相与 求反
                }
                ulData >>= 1;
            }
            return ((UInt32)ulRef);
        }

		public static UInt32 CRC16Calc(Byte[] pucData, int nBytes) 
		{ 
			if (_mHAS_INITED != true) 
			{ 
				CRC16Init(); 
			} 
			UInt32 wMask = 0x0;		
			UInt32 wCRC; 
			Byte tabIndex;    /* 计算表查询下标 */
			UInt64[] pTable = _M_ULTABLE; 

			wCRC = 0; 
			for (int i=0; i<nBytes; ++i) 
			{ 
				// The Byte cast keeps only bits 8 to 15 of the running CRC, so bits above 16 that
				// pile up in wCRC never affect the index.
				tabIndex = (Byte)(CRCBitReflect(pucData[i], 8) ^ (wCRC >> 8)); 
				wCRC = ((UInt32)(pTable[tabIndex])) ^ (wCRC << 8); 
			} 
			// Reflecting 16 bits keeps only the low 16 bits. The zero mask makes the XOR a no-op,
			// and an empty input returns 0.
			wCRC = CRCBitReflect(wCRC, 16) ^ wMask; 
			return wCRC; 
		} 
		
	
		/// <summary>
		/// Same algorithm as CRC16Calc, applied to pucData[start] through pucData[start + nBytes -
		/// 1].
		/// </summary>
		public static UInt32 CRC16CalcRange(Byte[] pucData, int start,int nBytes) 
		{ 
			if (_mHAS_INITED != true) 
			{ 
				CRC16Init(); 
			} 
			
			UInt32 wMask = 0x0;		
			UInt32 wCRC; 
			Byte tabIndex;    /* 计算表查询下标 */
			UInt64[] pTable = _M_ULTABLE; 
			
			wCRC = 0; 
			int end = start + nBytes;
			for (int i=start; i<end; ++i) 
			{ 
				tabIndex = (Byte)(CRCBitReflect(pucData[i], 8) ^ (wCRC >> 8)); 
				wCRC = ((UInt32)(pTable[tabIndex])) ^ (wCRC << 8); 
			} 
			wCRC = CRCBitReflect(wCRC, 16) ^ wMask; 
			return wCRC; 
		} 
        ///// <summary> 
        ///// WELL RNG 512 생성기【참고】
        ///// </summary> 
        ///// <returns></returns> 
        private static readonly ulong[] _mSTATE = new ulong[] {
                        2350044518UL, 12745022UL, 1343680207UL, 591948282UL,
                        1850509394UL, 844579718UL, 896785460UL, 2118910192UL,
                        3358609771UL, 139737065UL, 843550380UL, 3741113552UL,
                        4262050754UL, 887752829UL, 288306812UL, 52752298UL
                    };
        static int _mINDEX = 0;
        public static UInt64 WELLRNG512()
        {
            unchecked
            {
                ulong a = _mSTATE[_mINDEX];
                ulong b, c;
                c = _mSTATE[(_mINDEX + 13) & 15];
                b = a ^ c ^ (a << 16) ^ (c << 15);
                c = _mSTATE[(_mINDEX + 9) & 15];
                c ^= (c >> 11);
                ulong d;
                a = _mSTATE[_mINDEX] = b ^ c;
                d = a ^ ((a << 5) & 0xDA442D20UL);
                // Adding 15 and masking with 15 steps the index down by one, so 0 wraps to 15.
                _mINDEX = (_mINDEX + 15) & 15;
                a = _mSTATE[_mINDEX];
                _mSTATE[_mINDEX] = a ^ b ^ d ^ (a << 2) ^ (b << 18) ^ (c << 28);
                return _mSTATE[_mINDEX];
            }
        }
        /// <summary>
        /// 将C#DateTime时间格式转换为Unix时间戳格式
        /// </summary>
        /// <param name="time"> DateTime时间格式</param>
        /// <returns>Unix时间戳格式</returns>
		public static int ConvertDateTimeInt(DateTime time)
        {
            DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
			return (int)(time - startTime).TotalSeconds;
        }

        public static int GetTime()
        {
            return ConvertDateTimeInt(DateTime.Now);
        }

        public static int Wrand(int max)
        {
            unchecked
            {
                // Only the low 32 bits of the generator are used, reduced modulo max; a max of 0
                // throws DivideByZeroException.
                return (int)((uint)WELLRNG512() % (uint)max);
            }
        }

        public static void CopyTo(ref byte[] source, out byte[] dst, int index, int len)
        {
			dst = new byte[len];
            // Fills dst with len bytes taken from source starting at index; the break stops the
            // loop once the last slot is written.
            for(int i = 0;i < source.Length; ++i)
            {
				dst[i] = source[i+index];
				if(i == len - 1)
				{
					break;
				}
            }
        }
        public static byte[] MergeBuff(ref byte[] source, ref byte[] dst)
        {
            // The result holds source first and then dst.
            byte[] source2 = new byte[source.Length + dst.Length];
            source.CopyTo(source2,0);
            dst.CopyTo(source2, source.Length);
            return source2;
        }

		public static UInt64 ToUlong(UInt32 low, UInt32 high)
		{
			UInt64 high2 = high;
			// For low 1 and high 2, the result is 0x0000000200000001.
			return (high2<<32) | low;
		}
    }
}
