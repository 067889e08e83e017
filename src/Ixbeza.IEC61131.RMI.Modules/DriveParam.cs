using System;
using System.Xml.Serialization;
using System.Xml;
using Ixbeza.IEC61131.RMI.Util;

namespace Ixbeza.IEC61131.RMI.Modules
{
    /// <title>DriveParam</title>
    public class DriveParam : IDriveParam
    {

	protected Connection connection_ ;

	public DriveParam( Connection c )
	{
	    connection_ = c ;
	}

	public class CommTypes
	{
	    /// <summary>
	    /// ApplyDefaultParams and ApplyParamFile may be sent with an axis group name as well as a
	    /// single axis name.
	    /// </summary>
	    [XmlRoot ("applyDefaultParams")]
	    public class ApplyDefaultParams
	    {
		[XmlElement ("axis")]
		public string axis;
		[XmlElement ("permanent")]
		public Boolean permanent;
	    }

	    [XmlRoot ("verifyDefaultParams")]
	    public class VerifyDefaultParams
	    {
		[XmlElement ("axis")]
		public string axis;
	    }

	    [XmlRoot ("verifyDefaultParamsReply")]
	    public class VerifyDefaultParamsReply
	    {
		[XmlElement ("ret")]
		public Boolean ret;
	    }

	    [XmlRoot ("applyParamFile")]
	    public class ApplyParamFile
	    {
		[XmlElement ("axis")]
		public string axis;
		[XmlElement ("paramFileName")]
		public string paramFileName;
		[XmlElement ("permanent")]
		public Boolean permanent;
	    }

	    [XmlRoot ("verifyParamFile")]
	    public class VerifyParamFile
	    {
		[XmlElement ("axis")]
		public string axis;
		[XmlElement ("paramFileName")]
		public string paramFileName;
	    }

	    [XmlRoot ("verifyParamFileReply")]
	    public class VerifyParamFileReply
	    {
		[XmlElement ("ret")]
		public Boolean ret;
	    }

	    [XmlRoot ("createCurrentParamFile")]
	    public class CreateCurrentParamFile
	    {
		[XmlElement ("axis")]
		public string axis;
		[XmlElement ("paramFileName")]
		public string paramFileName;
	    }

	    [XmlRoot ("createCurrentParamFiles")]
	    public class CreateCurrentParamFiles
	    {
		/// <summary>
		/// axis and paramFileName are serialized as two separate runs of repeated elements, so
		/// entries are paired only by position; both arrays must have the same length and order.
		/// </summary>
		[XmlElement ("axis")]
		public string[] axis;
		[XmlElement ("paramFileName")]
		public string[] paramFileName;
	    }

	    [XmlRoot ("applyParamFiles")]
	    public class ApplyParamFiles
	    {
		[XmlElement ("axis")]
		public string[] axis;
		[XmlElement ("paramFileName")]
		public string[] paramFileName;
		[XmlElement ("permanent")]
		public Boolean permanent;
	    }

	    [XmlRoot ("verifyParamFiles")]
	    public class VerifyParamFiles
	    {
		[XmlElement ("axis")]
		public string[] axis;
		[XmlElement ("paramFileName")]
		public string[] paramFileName;
	    }

	    [XmlRoot ("verifyParamFilesReply")]
	    public class VerifyParamFilesReply
	    {
		/// <summary>
		/// One result per pair in the request, in the same order as the axis array that was sent.
		/// </summary>
		[XmlElement ("ret")]
		public Boolean[] ret;
	    }
	}

	/// <param name="axis">Axis name or axis group name </param>
	/// <param name="permanent"> If true, write permanent to servo </param>
        public virtual void ApplyDefaultParams( string axis, bool permanent )
        {	
	    CommTypes.ApplyDefaultParams cmd = new CommTypes.ApplyDefaultParams() ;
	    cmd.axis = axis ;
	    // If permanent is false the parameters are applied without being written permanently to
	    // the servo.
	    cmd.permanent = permanent ;
	
	    Object msg = connection_.Send( "DriveParam", cmd, typeof(AckReply) ) ;
	    if ( msg is MessageError )
	    {
		throw new Exception( ((MessageError) msg).returned ) ;
	    }
	}

	/// <param name="axis">Axis name or axis group name </param>
	/// <returns> if verification was successful </returns>
        public virtual bool VerifyDefaultParams( string axis )
        {	
	    CommTypes.VerifyDefaultParams cmd = new CommTypes.VerifyDefaultParams() ;
	    cmd.axis = axis ;
	
	    Object msg = connection_.Send( "DriveParam", cmd, typeof(CommTypes.VerifyDefaultParamsReply) ) ;
	    if ( msg is MessageError )
	    {
		throw new Exception( ((MessageError) msg).returned ) ;
	    }
	    CommTypes.VerifyDefaultParamsReply reply = (CommTypes.VerifyDefaultParamsReply) msg ;
	    // A false result is a normal answer, not an error; only a MessageError throws.
	    return reply.ret ;
        }

	/// <param name="axis">Axis name or axis group name </param>
	/// <param name="paramFileName">Parameter file to use </param>
	/// <param name="permanent"> If true, write permanent to servo </param>
        public virtual void ApplyParamFile( System.String axis, System.String paramFileName, bool permanent )
        {	
	    CommTypes.ApplyParamFile cmd = new CommTypes.ApplyParamFile() ;
	    cmd.axis = axis ;
	    cmd.paramFileName = paramFileName ;
	    cmd.permanent = permanent ;
	
	    Object msg = connection_.Send( "DriveParam", cmd, typeof(AckReply) ) ;
	    if ( msg is MessageError )
	    {
		throw new Exception( ((MessageError) msg).returned ) ;
	    }	    
        }

	/// <param name="axis">Axis name or axis group name </param>
	/// <param name="paramFileName">Parameter file to use </param>
	/// <returns> If verification is successful </returns>
        public virtual bool VerifyParamFile( System.String axis, System.String paramFileName )
        {	
	    CommTypes.VerifyParamFile cmd = new CommTypes.VerifyParamFile() ;
	    cmd.axis = axis ;
	    cmd.paramFileName = paramFileName ;
	
	    Object msg = connection_.Send( "DriveParam", cmd, typeof(CommTypes.VerifyParamFileReply) ) ;
	    if ( msg is MessageError )
	    {
		throw new Exception( ((MessageError) msg).returned ) ;
	    }
	    CommTypes.VerifyParamFileReply reply = (CommTypes.VerifyParamFileReply) msg ;
	    return reply.ret ;
        }

	/// <param name="axis">Axis name or axis group name </param>
	/// <param name="paramFileName">Target filename without the extension. </param>
        public virtual void CreateCurrentParamFile( System.String axis, System.String paramFileName )
        {	
	    CommTypes.CreateCurrentParamFile cmd = new CommTypes.CreateCurrentParamFile() ;
	    cmd.axis = axis ;
	    // The name is given without an extension, according to the parameter comment.
	    cmd.paramFileName = paramFileName ;
	
	    Object msg = connection_.Send( "DriveParam", cmd, typeof(AckReply) ) ;
	    if ( msg is MessageError )
	    {
		throw new Exception( ((MessageError) msg).returned ) ;
	    }	    
        }

	/// <param name="axis">List of axes, valid axis names only </param>
	/// <param name="paramFileName">Target filenames </param>
        public virtual void CreateCurrentParamFiles( System.String[] axis, System.String[] paramFileName )
        {	
	    CommTypes.CreateCurrentParamFiles cmd = new CommTypes.CreateCurrentParamFiles() ;
	    cmd.axis = axis ;
	    // These arrays are paired by index, and unlike the single-file call only real axis names
	    // are accepted, not group names.
	    cmd.paramFileName = paramFileName ;
	
	    Object msg = connection_.Send( "DriveParam", cmd, typeof(AckReply) ) ;
	    if ( msg is MessageError )
	    {
		throw new Exception( ((MessageError) msg).returned ) ;
	    }	    
        }

	/// <param name="axis">List of axes, valid axis names only </param>
	/// <param name="paramFileName">Parameter files to use </param>
	/// <param name="permanent"> If true, write permanent to servo </param>
        public virtual void ApplyParamFiles( System.String[] axis, System.String[] paramFileName, bool permanent )
        {	
	    CommTypes.ApplyParamFiles cmd = new CommTypes.ApplyParamFiles() ;
	    cmd.axis = axis ;
	    cmd.paramFileName = paramFileName ;
	    cmd.permanent = permanent ;
	
	    Object msg = connection_.Send( "DriveParam", cmd, typeof(AckReply) ) ;
	    if ( msg is MessageError )
	    {
		throw new Exception( ((MessageError) msg).returned ) ;
	    }	    
        }

	/// <param name="axis">List of axes, valid axis names only </param>
	/// <param name="paramFileName">Parameter files to use </param>
	/// <returns> If verification is successful </returns>
        public virtual bool[] VerifyParamFiles( System.String[] axis, System.String[] paramFileName )
        {	
	    CommTypes.VerifyParamFiles cmd = new CommTypes.VerifyParamFiles() ;
	    cmd.axis = axis ;
	    cmd.paramFileName = paramFileName ;
	
	    Object msg = connection_.Send( "DriveParam", cmd, typeof(CommTypes.VerifyParamFilesReply) ) ;
	    if ( msg is MessageError )
	    {
		throw new Exception( ((MessageError) msg).returned ) ;
	    }
	    CommTypes.VerifyParamFilesReply reply = (CommTypes.VerifyParamFilesReply) msg ;
	    // Callers should match each flag to its axis by index; a reply with no ret elements may
	    // yield null instead of an empty array.
	    return reply.ret ;
        }

	/// <param name="axis">Axis name or axis group name </param>
	/// <param name="permanent"> If true, write permanent to servo </param>
        public void ApplyDefaultParams( System.String axis, bool permanent, int timeout )
        {	
	    CommTypes.ApplyDefaultParams cmd = new CommTypes.ApplyDefaultParams() ;
	    cmd.axis = axis ;
	    cmd.permanent = permanent ;
	
	    // This overload passes an explicit timeout to Send, for writes that can take longer than
	    // the connection's usual wait.
	    Object msg = connection_.Send( "DriveParam", cmd, typeof(AckReply), timeout ) ;
	    if ( msg is MessageError )
	    {
		throw new Exception( ((MessageError) msg).returned ) ;
	    }	    
        }

	/// <param name="axis">Axis name or axis group name </param>
	/// <param name="paramFileName">Parameter file to use </param>
	/// <param name="permanent"> If true, write permanent to servo </param>
        public void ApplyParamFile( System.String axis, System.String paramFileName, bool permanent, int timeout )
        {	
	    CommTypes.ApplyParamFile cmd = new CommTypes.ApplyParamFile() ;
	    cmd.axis = axis ;
	    cmd.paramFileName = paramFileName ;
	    cmd.permanent = permanent ;
	
	    // Same request as the three-argument overload, but with the caller's timeout passed to
	    // Send.
	    Object msg = connection_.Send( "DriveParam", cmd, typeof(AckReply), timeout ) ;
	    if ( msg is MessageError )
	    {
		throw new Exception( ((MessageError) msg).returned ) ;
	    }	    
        }

	/// <param name="axis">List of axes, valid axis names only </param>
	/// <param name="paramFileName">Parameter files to use </param>
	/// <param name="permanent"> If true, write permanent to servo </param>
        public void ApplyParamFiles( System.String[] axis, System.String[] paramFileName, bool permanent, int timeout )
        {	
	    CommTypes.ApplyParamFiles cmd = new CommTypes.ApplyParamFiles() ;
	    cmd.axis = axis ;
	    cmd.paramFileName = paramFileName ;
	    cmd.permanent = permanent ;
	
	    // Same request as the three-argument overload, but with the caller's timeout; the axis and
	    // file arrays must still pair up by index.
	    Object msg = connection_.Send( "DriveParam", cmd, typeof(AckReply), timeout ) ;
	    if ( msg is MessageError )
	    {
		throw new Exception( ((MessageError) msg).returned ) ;
	    }	    
        }

	/// <param name="axis">List of axes, valid axis names only </param>
	/// <param name="paramFileName">Target filenames </param>
        public void CreateCurrentParamFiles( System.String[] axis, System.String[] paramFileName, int timeout )
        {	
	    CommTypes.CreateCurrentParamFiles cmd = new CommTypes.CreateCurrentParamFiles() ;
	    cmd.axis = axis ;
	    cmd.paramFileName = paramFileName ;
	
	    // Same request as the two-argument overload, but with a caller-chosen timeout passed to
	    // Send.
	    Object msg = connection_.Send( "DriveParam", cmd, typeof(AckReply), timeout ) ;
	    if ( msg is MessageError )
	    {
		throw new Exception( ((MessageError) msg).returned ) ;
	    }	    
        }
    }

}
