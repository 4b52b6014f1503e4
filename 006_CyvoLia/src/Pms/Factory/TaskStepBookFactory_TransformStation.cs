namespace Pms.BussinessLibrary.TaskFactory
{
}
