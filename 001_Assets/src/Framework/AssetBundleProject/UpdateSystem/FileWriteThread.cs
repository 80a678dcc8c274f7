/*
 * Reads or writes a whole file and can check its CRC32, either on a thread-pool worker or as a
 * coroutine on WWWLoader. It hands back a request object that callers can yield on until the work
 * completes. A request with bytes set writes them, and one without bytes reads the file; a crc of
 * 0 skips the check. Both paths end with Done, which records the error and drops the filename and
 * bytes.
 */
using UnityEngine;
using System;
using System.Collections;
using ICSharpCode.SharpZipLib.Checksums;
using System.IO;

namespace UpdateSystem
{
	public class FileWriteThread
	{
		public class FileWriteRequest : IEnumerator
		{
			public string filename;
			public byte[] bytes;
			public long crc;
			public Crc32 crcChecker;
			
			public bool IsDone{get;private set;}	
			public string error{get;private set;}
			
			public object Current
			{
				get
				{
					return null;
				}
			}
			
			/// <summary>
			/// Keeps a coroutine waiting on the request until Done sets IsDone.
			/// </summary>
			public bool MoveNext()
			{
				return !IsDone;
			}
			
			public void Reset()
			{
			}
			
			public void Done(string err)
			{
				filename  = null;
				bytes = null;
				error = err;
				IsDone = true;
			}
			
			public long GenCrc32(byte[] buffer)
			{
				crcChecker.Reset();
				crcChecker.Update(buffer);
				return crcChecker.Value;
			}
		}
		
		public static  bool		s_UseThread;
		static Crc32 s_crc32 = new Crc32();
        
		/// <summary>
		/// Uses one shared static checker, so only the coroutine path calls it; thread requests get
		/// their own Crc32 instead.
		/// </summary>
		public static long GenCrc32_Coroutine(byte[] buffer)
		{
			s_crc32.Reset();
			s_crc32.Update(buffer);
			return s_crc32.Value;
		}
		
		
		public FileWriteRequest WriteFile(string filename,byte[] bytes, long crc){
			FileWriteRequest request = new FileWriteRequest{filename = filename, bytes = bytes,crc = crc};
			if (s_UseThread)
			{
				// Each request gets its own checker so worker threads never share s_crc32; it is
				// created only when a crc check will run.
				if (crc != 0L)
					request.crcChecker = new Crc32();
				System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(FileWritterThread), request);
			}
			else
			{
				WWWLoader.Instance.StartCoroutine(FileWritterCoroutine(request));
			}
			
		    return request;
		}

		IEnumerator FileWritterCoroutine(FileWriteRequest writeFile) 
		{		        
		    string error = null;
			byte[] bytes = writeFile.bytes;
			if (bytes == null)
			{
				//读
				try
				{
					bytes = File.ReadAllBytes(writeFile.filename);
				}
				catch(Exception e)
				{
					error = "[r]" + e.Message;
				}
				// Each yield spreads the read, the checksum and the completion over separate
				// frames.
				yield return Yielders.EndOfFrame;
				
				// A failed read leaves error set, so the checksum is skipped.
				if (string.IsNullOrEmpty(error) && writeFile.crc != 0L)
				{
					long crc = GenCrc32_Coroutine(bytes);
					if (crc != writeFile.crc)
					{
						error = string.Format("[r] crc error {0} != {1}", writeFile.crc, crc);
					}
				}
				yield return Yielders.EndOfFrame;		
				writeFile.Done(error);
			}
			else
			{
				//写
                if (writeFile.crc != 0L)
				{
					long crc = GenCrc32_Coroutine(bytes);
					if (crc != writeFile.crc)
					{
						error = string.Format("[w] crc error {0} != {1}", writeFile.crc, crc);
					}
				}
				
				if (string.IsNullOrEmpty(error))
				{
                    try
                    {
                        File.WriteAllBytes(writeFile.filename, bytes);
                    }
                    catch (Exception e)
                    {
                        error = "[w]" + e.Message;
                    }
				}
				yield return Yielders.EndOfFrame;
				writeFile.Done(error);
			}
		}
		
		void FileWritterThread(object param)
		{
		    FileWriteRequest writeFile = (FileWriteRequest)param;
		    string error = null;
		    // Chooses the [r] or [w] prefix for an exception message; it turns false once the
		    // write branch is taken.
		    bool read = true;
		    try
		    {
	     		byte[] bytes = writeFile.bytes;
				if (bytes == null)
				{
					//读
					bytes = File.ReadAllBytes(writeFile.filename);
					if (writeFile.crc != 0L)
					{
						long crc =  writeFile.GenCrc32(bytes);
						if (crc != writeFile.crc)
						{
							error =  string.Format("[r] crc error {0} != {1}", writeFile.crc, crc);
						}
					}
				}
				else
				{
					//写
					read = false;
					if (writeFile.crc != 0L)
					{
						long crc =  writeFile.GenCrc32(bytes);
						if (crc != writeFile.crc)
						{
							error = string.Format("[w] crc error {0} != {1}", writeFile.crc, crc);
						}
					}
					
					if (string.IsNullOrEmpty(error))
					{
						File.WriteAllBytes(writeFile.filename , bytes);
					}
				}
		    }
		    catch  (System.Exception ex)
		    {
		       error = (read? "[r]" : "[w]") + ex.Message;
		    }
			finally
			{
				// Runs on every outcome, so a waiting caller always sees IsDone, even after an
				// exception.
				writeFile.Done(error);
			}
			
		}
	}
}
