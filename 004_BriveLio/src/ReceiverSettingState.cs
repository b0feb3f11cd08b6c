/*
 * Tracks, for one receiver on one serial port, whether each configuration step has succeeded,
 * failed or not yet run, and turns those states into resource display text. Step states are plain
 * fields set from outside, while CORSSrcListSetting, CORSSetting and ReceiverSetting are derived
 * on every read from the steps beneath them: SUCCEEDED only when every part succeeded, FAILED as
 * soon as any part failed, UNSET otherwise. Initialize clears the receiver data and every state,
 * keeping the port name and the two integer section values.
 */
using System;

namespace BriveLio
{
    public class ReceiverSettingState
    {
        private string portName;
        private string receiverSN;
        private string message;
        private bool isOpened;
        private SettingState corsSetting;
        private SettingState corsIPSetting;
        private SettingState corsSrcListSetting;
        private SettingState corsSrcList1Setting;
        private SettingState corsSrcList2Setting;
        private SettingState corsSrcList3Setting;
        private SettingState radioSetting;
        private SettingState switchSetting;
        private SettingState btSectionToSet;
        private SettingState receiverSetting;
        
        /// <summary>
        /// Starts at -1 before any value is assigned; Initialize does not reset it.
        /// </summary>
        private int btsectionRead=-1;
        /// <summary>
        /// An integer, separate from the SettingState field btSectionToSet, whose name differs only
        /// in case; BtsectionToSet and BtSectionToSet expose the two.
        /// </summary>
        private int btsectionToSet;

        public String PortName
        {
            get { return portName; }
            set { portName = value; }
        }

        public String ReceiverSN
        {
            get { return receiverSN; }
            set { receiverSN = value; }
        }

        public String Message
        {
            get { return message; }
            set { message = value; }
        }

        public Boolean IsOpened
        {
            get { return isOpened; }
            set { isOpened = value; }
        }

        public String IsOpenedStr
        {
            get
            {
                string str = BriveLio.Properties.Resources.strSerialPortClosed;
                if (IsOpened) str = BriveLio.Properties.Resources.strSerialPortOpened;
                return str;
            }
        }

        public SettingState CORSSetting
        {
            get
            {
                // Derived on each read: SUCCEEDED when CORSIPSetting and CORSSrcListSetting both
                // succeeded, FAILED when either failed, else UNSET. For example, IP SUCCEEDED with
                // the source lists still UNSET gives UNSET. The result is written back to
                // corsSetting.
                corsSetting = SettingState.UNSET;
                if (CORSIPSetting == SettingState.SUCCEEDED && CORSSrcListSetting == SettingState.SUCCEEDED)
                {
                    corsSetting = SettingState.SUCCEEDED;
                }
                else if (CORSIPSetting == SettingState.FAILED || CORSSrcListSetting == SettingState.FAILED)
                {
                    corsSetting = SettingState.FAILED;
                }
                return corsSetting;
            }
            // A value set here lasts only until the next read of CORSSetting replaces it with the
            // derived state.
            set { corsSetting = value; }
        }

        public String CORSSettingStr
        {
            get
            {
                String strCORS = BriveLio.Properties.Resources.strUnSet;

                // Reads the field, not the property, so the text matches the state last derived by
                // reading CORSSetting (directly or through ReceiverSetting) or last assigned.
                if (corsSetting == SettingState.SUCCEEDED)
                    strCORS = BriveLio.Properties.Resources.strSucceeded;
                else if (corsSetting == SettingState.FAILED)
                    strCORS = BriveLio.Properties.Resources.strFailed;

                return strCORS;
            }
        }

        public SettingState CORSIPSetting
        {
            get { return corsIPSetting; }
            set { corsIPSetting = value; }
        }

        public SettingState CORSSrcListSetting
        {
            get
            {
                // The same rule applied to the three source lists: list 1 SUCCEEDED, list 2 FAILED
                // and list 3 UNSET give FAILED, because the all-succeeded test fails and one list
                // failed.
                corsSrcListSetting = SettingState.UNSET;
                if (CORSSrcList1Setting == SettingState.SUCCEEDED && CORSSrcList2Setting == SettingState.SUCCEEDED && CORSSrcList3Setting == SettingState.SUCCEEDED)
                {
                    corsSrcListSetting = SettingState.SUCCEEDED;
                }
                else if (CORSSrcList1Setting == SettingState.FAILED || CORSSrcList2Setting == SettingState.FAILED || CORSSrcList3Setting == SettingState.FAILED)
                {
                    corsSrcListSetting = SettingState.FAILED;
                }
                return corsSrcListSetting;
            }
            // Replaced by the derived value on the next read.
            set { corsSrcListSetting = value; }
        }

        public SettingState CORSSrcList1Setting
        {
            get { return corsSrcList1Setting; }
            set { corsSrcList1Setting = value; }
        }

        public SettingState CORSSrcList2Setting
        {
            get { return corsSrcList2Setting; }
            set { corsSrcList2Setting = value; }
        }

        public SettingState CORSSrcList3Setting
        {
            get { return corsSrcList3Setting; }
            set { corsSrcList3Setting = value; }
        }

        public SettingState RadioSetting
        {
            get { return radioSetting; }
            set { radioSetting = value; }
        }

        public String RadioSettingStr
        {
            get
            {
                String strRadio = BriveLio.Properties.Resources.strUnSet;

                if (radioSetting == SettingState.SUCCEEDED)
                    strRadio = BriveLio.Properties.Resources.strSucceeded;
                else if (radioSetting == SettingState.FAILED)
                    strRadio = BriveLio.Properties.Resources.strFailed;

                return strRadio;
            }
        }

        public SettingState SwitchSetting
        {
            get { return switchSetting; }
            set { switchSetting = value; }
        }

        public String SwitchSettingStr
        {
            get
            {
                string str = BriveLio.Properties.Resources.strUnSet;

                if (switchSetting == SettingState.SUCCEEDED)
                    str = BriveLio.Properties.Resources.strSucceeded;
                else if (switchSetting == SettingState.FAILED)
                    str = BriveLio.Properties.Resources.strFailed;

                return str;
            }
        }

        public SettingState BtSectionToSet
        {
            get { return btSectionToSet; }
            set { btSectionToSet = value; }
        }

        public String BtSectionToSetStr
        {
            get
            {
                string str = BriveLio.Properties.Resources.strUnSet;

                if (btSectionToSet == SettingState.SUCCEEDED)
                    str = BriveLio.Properties.Resources.strSucceeded;
                else if (btSectionToSet == SettingState.FAILED)
                    str = BriveLio.Properties.Resources.strFailed;

                return str;
            }
        }

        public SettingState ReceiverSetting
        {
            get
            {
                // Combines four parts, and CORSSetting is itself derived, so a failure in one
                // source list spreads upward: list 2 FAILED makes CORSSrcListSetting FAILED, then
                // CORSSetting FAILED, then this FAILED, whatever radio, switch and BtSectionToSet
                // hold.
                receiverSetting = SettingState.UNSET;
                if (CORSSetting == SettingState.SUCCEEDED && RadioSetting == SettingState.SUCCEEDED
                    && SwitchSetting == SettingState.SUCCEEDED && BtSectionToSet == SettingState.SUCCEEDED)
                {
                    receiverSetting = SettingState.SUCCEEDED;
                }
                else if (CORSSetting == SettingState.FAILED || RadioSetting == SettingState.FAILED
                    || SwitchSetting == SettingState.FAILED || BtSectionToSet == SettingState.FAILED)
                {
                    receiverSetting = SettingState.FAILED;
                }

                return receiverSetting;
            }

            // Kept only until the next read recomputes it.
            set
            {
                receiverSetting = value;
            }
        }

        public String ReceiverSettingStr
        {
            get
            {
                String strSettingState = BriveLio.Properties.Resources.strUnSet;

                // Goes through the property, so unlike CORSSettingStr the text always reflects the
                // current step states.
                if (ReceiverSetting == SettingState.FAILED)
                    strSettingState = BriveLio.Properties.Resources.strFailed;
                else if (ReceiverSetting == SettingState.SUCCEEDED)
                    strSettingState = BriveLio.Properties.Resources.strSucceeded;

                return strSettingState;
            }
        }

        public int BtsectionRead
        {
            get { return btsectionRead; }
            set { btsectionRead = value; }
        }

        public int BtsectionToSet
        {
            get { return btsectionToSet; }
            set { btsectionToSet = value; }
        }

        /// <summary>
        /// Sets every SettingState to UNSET and clears the serial number and message; portName,
        /// btsectionRead and btsectionToSet keep their values.
        /// </summary>
        public void Initialize()
        {
            receiverSN = "";            
            message = "";
            isOpened = false;
            // Clearing the derived fields as well keeps CORSSettingStr at UNSET until CORSSetting
            // is next read.
            corsSetting = SettingState.UNSET;
            corsIPSetting = SettingState.UNSET;
            corsSrcListSetting = SettingState.UNSET;
            corsSrcList1Setting = SettingState.UNSET;
            corsSrcList2Setting = SettingState.UNSET;
            corsSrcList3Setting = SettingState.UNSET;
            radioSetting = SettingState.UNSET;
            switchSetting = SettingState.UNSET;
            btSectionToSet = SettingState.UNSET;
            receiverSetting = SettingState.UNSET;
        }
    }
}
