// Stand-in for the ARES G3 test-script library's subroutines that RunTest's script calls (the instrument's own
// test programs, ISECode.res, are not in the tree): the start check, the module set-up and the default
// pre-conditioning of the test set-up (utyDefPreDma on the DMA), and the step vector's execution. Each returns
// to its caller.
DefSub 0 "utyWakeUp"
RetSub
DefSub 0 "setModBlock"
RetSub
DefSub 0 "utyDefPre"
RetSub
DefSub 0 "utyDefPreDma"
RetSub
DefSub 0 "VectorStep"
RetSub
