/*
 * Settings record for one file server: name, host, port, token, URL, remark and root folder.
 */
namespace AgriFileStore.Model
{
public class T_FileServers : GARVIVEX.Base.BaseModel<int> {
public  string name {get;set;} 
public  string host {get;set;} 
public  int port {get;set;} 
public  string token {get;set;} 
public  string url {get;set;} 
public  string remark {get;set;} 
public  string rootfolder {get;set;} 
}
}
