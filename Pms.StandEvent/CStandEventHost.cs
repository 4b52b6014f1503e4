/*
 * Implements IPmsEvent by building the standard event objects. Initial runs five setup steps in a
 * fixed order: user config, order events, task-book events, step-book events and system events.
 * InitUserConfig and Dispose have empty bodies. Each Init method creates its object in a local
 * variable, so no field of the host keeps a reference after Initial returns.
 */
using Pms.EventLibrary;
using Pms.StandEvent.OrderEvent;
using Pms.StandEvent.StepBookEvent;
using Pms.StandEvent.SystemEvent;
using Pms.StandEvent.TaskBookEvent;

namespace Pms.StandEvent
{
  public  class CStandEventHost:IPmsEvent
    {
      #region Constructors

      public CStandEventHost()
        {

        }

        #endregion Constructors

      #region Methods

        /// <summary>
        /// Calling Initial more than once constructs a second set of these objects.
        /// </summary>
        public void Initial()
        {
            InitUserConfig();
            InitOrderEvent();
            InitTaskBookEvent();
            InitStepBookEvent();
            InitSystemEvent();
        }

        public void Dispose()
        {

        }

        private  void InitUserConfig()
        {
           
        }
        private void InitSystemEvent()
        {
            CSystemEvent cSystem = new CSystemEvent();
        }
        private void InitStepBookEvent()
        {
            CStepBookEvent cs = new CStepBookEvent();
        }
        private void InitTaskBookEvent()
        {
            CTaskBookEvent tb = new CTaskBookEvent();
        }
        private void InitOrderEvent()
        {
            COrderEvent c = new COrderEvent();
        }

        #endregion Methods

    }
}
