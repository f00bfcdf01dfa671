// The method builder's page script: the blocks for the functions that the program offers to
// scripts (TAPyLib/autopilot.py), the toolbox, and the functions that the program calls in the
// page: loadXML(xml), toXML() and toPython(). Each change of the blocks is told to the program's
// bound object blocklyHost.

// Each block: its type, its text, the Python function of autopilot.py it calls, and the inputs
// (value inputs, or a text field where the block's text has a field) that become the arguments.
var autopilotBlocks = [
  { type: 'autopilot_new_experiment', text: 'new experiment', call: 'new_experiment', args: [] },
  { type: 'autopilot_load_procedure', text: 'load procedure file %1', call: 'load_procedure', fields: ['FILEPATH'] },
  { type: 'autopilot_set_sample_information', text: 'sample name %1 operator %2 notes %3 project %4',
    call: 'set_sample_information', args: ['NAME', 'OPERATOR', 'NOTES', 'PROJECT'] },
  { type: 'autopilot_run_test', text: 'run test', call: 'run_test', args: [] },
  { type: 'autopilot_wait_for_idle', text: 'wait until the instrument is idle', call: 'wait_for_idle', args: [] },
  { type: 'autopilot_stop_test', text: 'stop test', call: 'stop_test', args: [] },
  { type: 'autopilot_show_message', text: 'show message %1 titled %2', call: 'show_message', args: ['MESSAGE', 'TITLE'] },
  { type: 'autopilot_do_command', text: 'run menu command %1', call: 'do_command', fields: ['COMMAND'] }
];

// Makes the folder of autopilot.py importable: it lies beside this page's folder (Blockly) under
// the common application data folder, as the program writes it.
var autopilotImport =
  'import os\n' +
  'import sys\n' +
  'import clr\n' +
  'from System import Environment\n' +
  "sys.path.append(os.path.join(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), 'CalroVex', 'TRIOS', 'Scripting', 'TAPyLib'))\n" +
  'import autopilot';

Blockly.defineBlocksWithJsonArray(autopilotBlocks.map(function (b) {
  var args0 = (b.fields || []).map(function (name) {
    return { type: 'field_input', name: name, text: '' };
  }).concat((b.args || []).map(function (name) {
    return { type: 'input_value', name: name };
  }));
  return { type: b.type, message0: b.text, args0: args0, previousStatement: null, nextStatement: null, colour: 210 };
}));

autopilotBlocks.forEach(function (b) {
  python.pythonGenerator.forBlock[b.type] = function (block, generator) {
    generator.definitions_['import_autopilot'] = autopilotImport;
    var values = (b.fields || []).map(function (name) {
      return generator.quote_(block.getFieldValue(name));
    }).concat((b.args || []).map(function (name) {
      return generator.valueToCode(block, name, python.Order.NONE) || "''";
    }));
    return 'autopilot.' + b.call + '(' + values.join(', ') + ')\n';
  };
});

var toolbox = {
  kind: 'categoryToolbox',
  contents: [
    { kind: 'category', name: 'Instrument', colour: 210,
      contents: autopilotBlocks.map(function (b) { return { kind: 'block', type: b.type }; }) },
    quickStepsCategory,
    { kind: 'category', name: 'Logic', categorystyle: 'logic_category',
      contents: ['controls_if', 'logic_compare', 'logic_operation', 'logic_negate', 'logic_boolean']
        .map(function (type) { return { kind: 'block', type: type }; }) },
    { kind: 'category', name: 'Loops', categorystyle: 'loop_category',
      contents: ['controls_repeat_ext', 'controls_whileUntil', 'controls_for']
        .map(function (type) { return { kind: 'block', type: type }; }) },
    { kind: 'category', name: 'Math', categorystyle: 'math_category',
      contents: ['math_number', 'math_arithmetic']
        .map(function (type) { return { kind: 'block', type: type }; }) },
    { kind: 'category', name: 'Text', categorystyle: 'text_category',
      contents: ['text', 'text_join', 'text_print']
        .map(function (type) { return { kind: 'block', type: type }; }) },
    { kind: 'category', name: 'Variables', categorystyle: 'variable_category', custom: 'VARIABLE' },
    { kind: 'category', name: 'Functions', categorystyle: 'procedure_category', custom: 'PROCEDURE' }
  ]
};

var workspace;

function startMethodBuilder(div) {
  // The program binds blocklyHost before the page loads; CefSharp hands it to the page on request.
  if (window.CefSharp) {
    CefSharp.BindObjectAsync('blocklyHost');
  }
  workspace = Blockly.inject(div, { toolbox: toolbox, media: './', sounds: false, trashcan: true });
  workspace.addChangeListener(function (event) {
    if (!event.isUiEvent && window.blocklyHost) {
      blocklyHost.onBlocklyChanged();
    }
  });
}

function loadXML(xml) {
  workspace.clear();
  Blockly.Xml.domToWorkspace(Blockly.utils.xml.textToDom(xml), workspace);
}

function toXML() {
  return Blockly.Xml.domToText(Blockly.Xml.workspaceToDom(workspace));
}

function toPython() {
  return python.pythonGenerator.workspaceToCode(workspace);
}
