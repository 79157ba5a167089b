/*
 * Holds one camera label for the scene list: its index, camera number, name and chosen file name,
 * each a plain get/set with no checks.
 */
using System;

namespace DorriRo.Control.SenceLableCammer
{
        public class CammerNoValue
        {
            /// <summary>
            /// Starts at -1. SenceLableImageControl's windowed view only shows items whose Index
            /// lies in [LeftIndex, LeftIndex + ColumnCount), so an unset index is hidden there.
            /// </summary>
            public int Index
            {
                get { return _index; }
                set { _index = value; }
            }

            public string CammerNo
            {
                get { return cammerNo; }
                set { cammerNo = value; }
            }

            public string CammerName
            {
                get { return cammerName; }
                set { cammerName = value; }
            }
            public string SelectFileName
            {
                get { return _selectFileName; }
                set { _selectFileName = value; }
            }

            //编号
            private int _index = -1;
            //摄像头编号
            private string cammerNo;
            //摄像头名称
            private string cammerName;
            //选择的文件名称
            private string _selectFileName;

            public CammerNoValue()
            { }
        }
    
}
