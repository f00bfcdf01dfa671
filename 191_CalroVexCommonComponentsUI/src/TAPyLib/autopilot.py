"""The functions that the method builder's blocks call: each one calls the program's script API,
the TriosProxy object of CalroVex.Common.PyThunk, on the running program's instrument and window."""
import clr
clr.AddReference('CalroVex')
from CalroVex.Common.PyThunk import TriosProxy, MessageBoxButtonType, MessageBoxIconType

_trios = TriosProxy()


def new_experiment():
    _trios.instrument_proxy.NewExperiment()


def load_procedure(file_name):
    return _trios.instrument_proxy.LoadProcedureFile(file_name)


def set_sample_information(name, operator, notes, project):
    return _trios.instrument_proxy.SetSampleInformation(str(name), str(operator), str(notes), str(project))


def run_test():
    return _trios.instrument_proxy.RunTest()


def wait_for_idle():
    return _trios.instrument_proxy.WaitForIdle()


def stop_test():
    _trios.instrument_proxy.StopTest()


def show_message(message, title):
    _trios.application_proxy.ShowMessage(str(title), str(message), MessageBoxButtonType.OK,
                                         MessageBoxIconType.Information, False)


def do_command(command):
    return _trios.application_proxy.DoCommand(command)
