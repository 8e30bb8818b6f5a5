/*
 * Holds a guid and a token; CreateGUID stores a new Guid as 32 hex digits without hyphens, and
 * IsSetAuth is true whenever token differs from string.Empty.
 */
using System;

public class _AuthData
{
	public	string			guid = string.Empty;
	public	string 			token = string.Empty;
	
	public _AuthData()
	{
	}
	
	public void Reset()
	{
		this.guid = string.Empty;
		this.token = string.Empty;
	}
	
	public void CreateGUID()
	{
		this.guid = Guid.NewGuid().ToString ("N");
	}
	
	public bool IsSetAuth(){
		bool f = false;
		if(token != string.Empty){
			f = true;
		}
		return f ;
	}
}
