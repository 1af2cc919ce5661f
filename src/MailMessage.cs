/*
 * Holds one inbox request as MailBox parses it: sender id, sender first name, request type and
 * request id.
 */
using UnityEngine;


public class MailMessage 
{
	public string fid;
	public string name;
	public string data;
	public string id;	
	
	public MailMessage (string fid, string name, string data, string id)
	{
		this.fid = fid;
		this.name = name;
		this.data = data;
		this.id = id;
	}
}
