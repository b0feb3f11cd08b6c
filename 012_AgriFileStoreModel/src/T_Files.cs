/*
 * Record of one stored file: name, extension, size, deletion flag, server id, path, GUID, creation
 * time.
 */
using System;

namespace AgriFileStore.Model
{
public class T_Files : GARVIVEX.Base.BaseModel<int> {
public  string name {get;set;} 
public  string extname {get;set;} 
public  Nullable<long> filesize {get;set;}  
public  Int16 isdeleted {get;set;} 
public  int serverid {get;set;} 
public  string path {get;set;} 
public  string guid {get;set;} 
public  Nullable<DateTime> crttime {get;set;} 
}
}
