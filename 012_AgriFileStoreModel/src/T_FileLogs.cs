/*
 * Log record of one file operation: file id and name, operation code, client IP, time,
 * description.
 */
using System;

namespace AgriFileStore.Model
{
public class T_FileLogs : GARVIVEX.Base.BaseModel<int> {
public  Nullable<int> fileid {get;set;} 
public  string filename {get;set;} 
public  Nullable<Int16> operate {get;set;} 
public  string clientip {get;set;} 
public  Nullable<DateTime> oprtime {get;set;} 
public  string discrip {get;set;} 
}
}
