/*
 * Holds one projection definition: an integer id, a name and a list of parameter strings. Each
 * setter assigns only when the value differs and raises no notification.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace GARVIVEX.NORVOVIO.Common.GIS
{
    public class ProjectionParam
    {
        private int _id;
        public int Id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    _id = value;
                }
            }
        }

        private string _name;
        public string Name
        {
            get { return _name; }
            set 
            {
                if (_name != value)
                {
                    _name = value;
                }
            }
        }

        private List<string> _paramsList
            ;
        public List<string> ParamsList
        {
            get { return _paramsList; }
            set
            {
                if (_paramsList != value)
                {
                    _paramsList = value;
                }
            }
        }
        /// <summary>
        /// The list starts empty, so a new instance never returns null from ParamsList. The setter
        /// still accepts null.
        /// </summary>
        public ProjectionParam()
        {
            _paramsList = new List<string>();
        }
    }
}
