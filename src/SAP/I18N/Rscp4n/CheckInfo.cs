/*
 * Carries the outcome of a check: a success flag, the position where the input went wrong, a
 * proposal string and an error text, with the shared SUCCESS instance standing for the passing
 * case.
 */
using System;


namespace SAP.I18N.Rscp4n {
public class CheckInfo
{

protected bool m_success;
protected int m_wrongPos;
protected string m_proposal;
protected string m_errText;
internal  static CheckInfo SUCCESS = new CheckInfo();

/// <summary>
/// The position is the exception's m_nInDone only for a ConvertCCCDataException and 0 otherwise;
/// oException must not be null, since its text is read.
/// </summary>
internal CheckInfo(bool success, ConvertCCCException oException , string proposal) 
	{
	m_success = success;
	m_wrongPos = 0;
	ConvertCCCDataException exo = oException as ConvertCCCDataException;
	if (exo != null) 
		{
		m_wrongPos = exo.m_nInDone;
		}
	m_proposal = proposal;
	m_errText = oException.GetText();
}

	internal CheckInfo(String exception ) {
		m_success = false;
		m_wrongPos = 0;
		m_proposal =  "" ;
		m_errText = exception;
	}

	internal CheckInfo() {
	                 m_success = true;
	                 m_wrongPos = 0;
	                 m_proposal = "" ;
	                 m_errText = "" ;
	}

	internal bool getSuccess() 
		{
		return m_success;
		}

internal int getWrongPos() 
	{
	return m_wrongPos;
	}

internal String getProposal() 
	{
	return m_proposal;
	}

internal String getErrText() 
	{
	return m_errText;
	}


}
}
