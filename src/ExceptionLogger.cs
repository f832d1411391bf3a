using System;
using System.IO;
using System.Runtime.CompilerServices;

using log4net;
using log4net.Config;
using System.Collections;
using Logger;
using System.Web.Services.Protocols;

namespace Logger
{
    /// <summary>
    /// This Class contains the methods used for logging. Any modiicatio to be done to the logging system 
	/// has to be done here.
    /// </summary>

    public class ExceptionLogger
    {
        /// <summary>
        /// Replaced in the constructor by the logger named by the caller.
        /// </summary>
        private ILog m_objLogFile = LogManager.GetLogger("LuceneSearchEngine");

        /// <remarks>
        /// This constructor configures log4net from the application configuration file.
        /// If instance is created using this constructor, it is better to create it when the service starts ans store in the session.
        /// This object will be used throughtout other places.
        /// </remarks>
		public ExceptionLogger(string LoggerName)
		{
			m_objLogFile = LogManager.GetLogger(LoggerName);
			ConfigureLogFile();
		}

        #region ConfigureLogFile

        /// <summary>
        /// To Configure Log4Net Dependent Exception Log File
        /// </summary>

        private void ConfigureLogFile()
        {
            try
            {
                // Reads the log4net section of the application configuration file; a failure here
                // is logged through the same logger and does not stop construction.
                XmlConfigurator.Configure();

            }
            catch (Exception ex)
            {
                LogError("ExceptionLogger", "ConfigureLogFile", ex);
            }
        }

        #endregion

        #region LogError[1]

        /// <summary>
        /// To Log Information in the Default Log Path
        /// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public string LogErrorObj(string ClassName, string MethodName, Error objError)
		{
			string tempMsg = null;
			try
			{
				if (objError != null)
				{
					this.LogError(ClassName, MethodName, objError.Message);					
					tempMsg = tempMsg + " || " + objError.Message + " || ";

					if (objError.InnerException != null)
					{
						string strInnerExMsg = this.LogError(ClassName, MethodName + "->InnerEx", objError.InnerException);
						tempMsg = tempMsg + " || " + strInnerExMsg + " || ";
					}

					if (objError.InnerError != null)
					{
						foreach (var item in objError.InnerError)
						{
							// Exact type match only, so a subclass of Error would fall through and
							// be cast to Exception.
							if (item.GetType() == typeof(Error))
							{
								// Recurses into nested Error objects; the lock is already held by
								// this thread, so the synchronized call does not block.
								string strInnerErrMsg = this.LogErrorObj(ClassName, MethodName, (Error)item);
								tempMsg = tempMsg + " || " + strInnerErrMsg + " || ";
							}
							else
							{
								// Any item that is not exactly an Error is cast to Exception;
								// another type throws here and is logged by the catch below.
								string strInnerErrMsg = this.LogError(ClassName, MethodName, (Exception)item);
								tempMsg = tempMsg + " || " + strInnerErrMsg + " || ";
							}
						}
					}

				}
			}
			catch (Exception ex)
			{
				this.LogError(ClassName, MethodName, ex);				
			}
			// Null when objError is null; otherwise each part is wrapped in " || " separators, so
			// the separators nest with each level.
			return tempMsg;
		}

		/// <summary>
		/// To Log Information in the Default Log Path
		/// </summary>

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void LogFatal(string p_ClassName, string p_MethodName, Exception p_ExObj)
		{
			try
			{
				m_objLogFile.Fatal("----------------------FATAL--------------------");
                // For a SOAP fault with a detail element the server's detail text is logged in
                // place of the generic message.
                if (p_ExObj.GetType() == typeof(System.Web.Services.Protocols.SoapException) && ((System.Web.Services.Protocols.SoapException)p_ExObj).Detail != null)
                    m_objLogFile.Fatal(p_ClassName + " -> " + p_MethodName + "() : " + ((System.Web.Services.Protocols.SoapException)p_ExObj).Detail.InnerText);
                else
				    m_objLogFile.Fatal(p_ClassName + " -> " + p_MethodName + "() : " + p_ExObj.Message);
				// Logged after the message so the stack follows its header in the log.
				m_objLogFile.Fatal("Stack Strace :: " + p_ExObj.StackTrace);
				m_objLogFile.Fatal("----------------------FATAL--------------------");
			}
			catch (Exception ex)
			{
				LogError("ExceptionLogger", "LogFatal", ex);
			}
		}

		#endregion

		#region LogError[1]

		/// <summary>
		/// To Log Information in the Default Log Path
		/// </summary>

		[MethodImpl(MethodImplOptions.Synchronized)]
		public string LogError(string p_ClassName, string p_MethodName, Exception p_ExObj)
		{
			string tempMsg = null;
			try
			{
				// An empty entry separates consecutive errors in the log.
				m_objLogFile.Error("");
                if (p_ExObj.GetType() == typeof(System.Web.Services.Protocols.SoapException) && ((System.Web.Services.Protocols.SoapException)p_ExObj).Detail != null)
                {
                    // Logs both the fault detail and the message, joined by ":Or:", because either
                    // can carry the useful text.
                    m_objLogFile.Error(p_ClassName + " -> " + p_MethodName + "() : '" + ((System.Web.Services.Protocols.SoapException)p_ExObj).Detail.InnerText + ":Or:" + ((System.Web.Services.Protocols.SoapException)p_ExObj).Message + "'");
                    tempMsg = tempMsg + " || '" + ((System.Web.Services.Protocols.SoapException)p_ExObj).Detail.InnerText + ":Or:" + ((System.Web.Services.Protocols.SoapException)p_ExObj).Message + "' || ";
                }
                else
                {
                    m_objLogFile.Error(p_ClassName + " -> " + p_MethodName + "() : " + p_ExObj.Message);
                    tempMsg = tempMsg + " || " + p_ExObj.Message + " || ";
                }

				m_objLogFile.Error("Stack Strace :: " + p_ExObj.StackTrace);
				// Walks the InnerException chain by recursion, adding one more " || " block for
				// each level.
				if (p_ExObj.InnerException != null)
                {
                    string tempInnerExMsg = this.LogError(p_ClassName, p_MethodName, p_ExObj.InnerException);
                    tempMsg = tempMsg + " || " + tempInnerExMsg + " || ";
                }

			}
			catch (Exception ex)
			{
                // Falls back to the string overload, which swallows its own failures, so a fault
                // while logging cannot recurse here again.
                this.LogError("ExceptionLogger", "LogError-1", ex.Message);
				
			}

			return tempMsg;
		}

		#endregion

		#region LogMachineDetails

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void LogMachineDetails()
		{
			try
			{
				// Written at Error level so the details appear even when lower levels are filtered
				// out.
				m_objLogFile.Error("****Machine Details****");
				m_objLogFile.Error(Environment.UserName.ToString());
				m_objLogFile.Error(Environment.UserDomainName.ToString());
				m_objLogFile.Error(Environment.MachineName.ToString());
				m_objLogFile.Error(Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE"));
				m_objLogFile.Error(Environment.Version.ToString());
				m_objLogFile.Error(Environment.OSVersion.ToString());
				m_objLogFile.Error("**********************");

			}
			catch (Exception ex)
			{
                // The method name reported here is the literal "LogError-1", not this method's own
                // name.
                this.LogError("ExceptionLogger", "LogError-1", ex.Message);
			}
		}

		#endregion

		#region LogProductDetails

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void LogProductDetails(string p_strMessage)
		{
			try
			{
				// Written at Error level so the message appears even when lower levels are
				// filtered out.
				m_objLogFile.Error(p_strMessage);

			}
			catch (Exception ex)
			{
                // The method name reported here is the literal "LogError-1", not this method's own
                // name.
                this.LogError("ExceptionLogger", "LogError-1", ex.Message);
			}
		}

		#endregion

		#region LogError[2]

		/// <summary>
		/// To Log Information in the Default Log Path
		/// </summary>

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void LogError(string p_ClassName, string p_MethodName, string p_ErrorMsg)
		{

			try
			{
				m_objLogFile.Error("");
				m_objLogFile.Error(p_ClassName + " -> " + p_MethodName + "() : " + p_ErrorMsg);

			}
			catch (Exception)
			{
				
			}

		}

		#endregion

		#region LogError[3]

		/// <summary>
		/// To Log Information in the Default Log Path
		/// </summary>

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void LogError(string p_ClassName, string p_MethodName, string p_ErrorMsg, Exception p_ExObj)
		{
			try
			{
				m_objLogFile.Error("");
				m_objLogFile.Error(p_ClassName + " -> " + p_MethodName + "() : " + p_ErrorMsg);

				// Adds the exception details after the caller's message.
				LogError(p_ClassName, p_MethodName, p_ExObj);

			}
			catch (Exception)
			{
				
			}

        }

		#endregion

		#region LogError[1]

		/// <summary>
		/// To Log Information in the Default Log Path
		/// </summary>

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void LogErrorObj(string p_ClassName, string p_MethodName, string p_ErrorMsg, Error objError)
		{

			try
			{
				m_objLogFile.Error("");
				m_objLogFile.Error(p_ClassName + " -> " + p_MethodName + "() : " + p_ErrorMsg);

				// The returned combined message is discarded by this overload.
				this.LogErrorObj(p_ClassName, p_MethodName, objError);

			}
			catch (Exception)
			{
				
			}
		}

		#endregion

		#region LogWarning

		#region LogWarning No Param

		/// <summary>
		/// To log the warning messages in the log file
		/// </summary>

		public void LogWarning(string p_Info)
		{
			try
			{
				// Quotes make leading or trailing spaces and empty input visible in the log.
				m_objLogFile.Warn("'" + p_Info + "'");

			}
			catch (Exception ex)
			{
				LogError("ExceptionLogger", "LogWarning", ex);
			}
		}

		#endregion

		#endregion

		#region LogInformation

		#region LogInformation No Param

		/// <summary>
		/// To log the Information messages in the log file
		/// </summary>

		public void LogInformation(string p_Info)
		{
			try
			{
				// Quotes make leading or trailing spaces and empty input visible in the log.
				m_objLogFile.Info("'" + p_Info + "'");


			}
			catch (Exception ex)
			{
				LogError("ExceptionLogger", "LogInformation", ex);
			}
		}

		#endregion

		#endregion

		#region LogDebug

		#region LogDebug No Param

		/// <summary>
		/// To log the debug messages in the log file
		/// </summary>

		public void LogDebug(string p_DebugInfo)
		{
			try
			{

				m_objLogFile.Debug("'" + p_DebugInfo + "'");

			}
			catch (Exception ex)
			{
				LogError("ExceptionLogger", "LogDebug", ex);
			}
		}

		#endregion

		#endregion
	}
}
