/*
 * Record of one root folder: name, path, optional file count and optional sort position.
 */
using System;

namespace AgriFileStore.Model
{
public class T_RootFolders : GARVIVEX.Base.BaseModel<int> {
public  string name {get;set;} 
public  string path {get;set;} 
public  Nullable<int> filecount {get;set;} 
public  Nullable<int> sortindex {get;set;} 
}
}
