// Stand-in for the ARES G2 test-script library's subroutines that RunTest's script calls (the instrument's own
// test programs, ISECode.res, are not in the tree): the start check, the module set-up and the default
// pre-conditioning of the test set-up, and the step vector's execution. Each returns to its caller.
ProgSub 0 "utyWakeUp"
Return
ProgSub 0 "setModBlock"
Return
ProgSub 0 "utyDefPre"
Return
ProgSub 0 "VectorStep"
Return
