using System;

namespace RinexProcess
{
    public class ConStepEventArgs:EventArgs  // Convert Step Event Args:调整步骤相关的参数
    {
        public int  CurrentStep;// 当前步骤
        public int  TotalSteps ;// 总步骤数量
        public string StepMsg="";// 步骤消息

        public ConStepEventArgs(int  current, int total, string stepmsg)
        {
                CurrentStep=current;
                TotalSteps=total;
                StepMsg=stepmsg;
        }

    }
}//namespace RinexProcess
